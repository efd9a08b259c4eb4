using com.ixnenor.mazemilitia;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Profile panel.
    /// </summary>
    public class ProfileScript : MonoBehaviour
    {
        /// <summary>
        /// Facebook connect button: starts the Facebook login.
        /// </summary>
        public void FBConnectButtonPressed()
        {
            MyFB.Instance.FbInit(true);
        }
    }
}
