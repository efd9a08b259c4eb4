using UnityEngine;
using UnityEngine.UI;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Gun select panel.
    /// </summary>
    public class GunSelectScript : MonoBehaviour
    {
        /// <summary>
        /// One button per gun, named after the gun; child 1 holds the Text with the gun's shown name.
        /// </summary>
        public Button[] gunsButtons;
        /// <summary>
        /// True while a gun trial is shown from this panel.
        /// </summary>
        public bool takeTrailScreenOn;

        public void DisableInUi()
        {
            gameObject.SetActive(false);
        }
    }
}
