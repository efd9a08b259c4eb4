/*
 * Popup that scales in through Utility when EnableUI is called and scales out when OK is pressed,
 * each over 0.2 seconds with an easeOutBack tween. Its boxstock border sprite is loaded through
 * MainMenuManager on each enable and released on each disable.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixnenor.MazeMilitia.Gameplaycode;
using torrelio.ui.mazemilitia;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class InstructionPanel : MonoBehaviour
    {

        #region UnityMembers
        public Image borderImage;
        #endregion


        #region PanelCallerMethods
        public void EnableUI()
        {
            EnableInUI();
        }

        public void OkButtonClicked()
        {
            DisableFromUI();
        }
        #endregion

        #region UI_in_out_animation_methods
        /// <summary>
        /// Scales Up and and call action when animtion is complete
        /// </summary>
        void EnableInUI(System.Action action = null)
        {
            Utility.EnablePanelInUiByScale(gameObject, action: action, animationSpeed: 0.2f, tweenType: LeanTweenType.easeOutBack);
        }

        /// <summary>
        /// Scales Down and and call action when animtion is complete
        /// </summary>
        void DisableFromUI(System.Action action = null)
        {
            Utility.DisablePanelFromUIByScale(gameObject, action: action, animationSpeed: 0.2f, tweenType: LeanTweenType.easeOutBack);
        }
        #endregion

        #region OtherMethods
        /// <summary>
        /// Loading on enable and unloading on disable keep the sprite held only while the panel is
        /// active.
        /// </summary>
        void LoadTextures()
        {
            MainMenuManager.Instance.LoadSprite(borderImage, "boxstock");

        }

        void UnLoadTextures()
        {

            MainMenuManager.Instance.UnloadResourceImage(borderImage);
        }


        #endregion

        #region UnityMethods
        void OnEnable()
        {
            LoadTextures();

        }

        void OnDisable()
        {
            UnLoadTextures();
        }
        #endregion
    }
}
