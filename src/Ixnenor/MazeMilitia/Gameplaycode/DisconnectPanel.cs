/*
 * Panel that shows or hides itself on request. Disconnect calls the main menu's
 * BackButtonPressed(false, true) before hiding, while Continue only hides. myTransform is cached
 * in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class DisconnectPanel : MonoBehaviour
    {
        #region UnityMembers
        public Transform myTransform;
        #endregion

        #region PanelControllers
        public void EnableUI()
        {
            gameObject.SetActive(true);
        }

        public void DisableUI()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The back action runs while the panel is still active, and the panel hides after the call
        /// returns.
        /// </summary>
        public void OnDisconnectButtonClicked()
        {
            torrelio.ui.mazemilitia.MainMenuManager.Instance.BackButtonPressed(false, true);
            DisableUI();

        }

        public void OnContinueButtonClicked()
        {
            DisableUI();
        }
        #endregion

        #region UnityMethods
        void Awake()
        {
            myTransform = transform;
        }
        #endregion
    }
}
