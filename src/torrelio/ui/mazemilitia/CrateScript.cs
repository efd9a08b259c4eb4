using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Crate panel; child 0 is its content.
    /// </summary>
    public class CrateScript : MonoBehaviour
    {
        public CratePopUp cratePopUp;
    }
}
