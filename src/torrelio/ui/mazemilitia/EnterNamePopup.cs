/*
 * Lets the player edit the display name. On enable the field is filled with the first
 * whitespace-separated word of the saved name and gets focus. OnUpdateUserDisaplyName stores a
 * non-empty entry, refreshes the main menu heading and saves.
 */
namespace torrelio.ui.mazemilitia
{
    using UnityEngine;
    using Ixnenor.MazeMilitia.Gameplaycode;
    using UnityEngine.UI;

    public class EnterNamePopup : MonoBehaviour 
    {
        public InputField editBox;
        public Button okBtn;

        private void OnEnable()
        {
            editBox.text = DataManager.Instance.Gamedata.playerProfile.playerName.Split(null)[0];
            editBox.Select();
        }

        /// <summary>
        /// Opens the popup.
        /// </summary>
        /// <param name="dText">If set to <c>true</c> d text.</param>
        public void OpenPopup(bool dText = false)
        {
            gameObject.transform.GetChild(0).localScale = Constants.vector3Zero;
            // Child 0 grows from zero to full size over 0.2 seconds, and the object becomes active
            // when the tween starts, which runs OnEnable.
            LeanTween.scale(gameObject.transform.GetChild(0).gameObject, Constants.vector3One, 0.2f).setEase(LeanTweenType.easeOutBack).setOnStart(() =>
                {
                    gameObject.SetActive(true);
                });
        }

        //update name
        public void OnUpdateUserDisaplyName()
        {
            if (!string.IsNullOrEmpty(editBox.text))
            {
                DataManager.Instance.Gamedata.playerProfile.playerName = editBox.text;
                MainMenuManager.Instance.mainMenuHeading.SetTextInUI(DataManager.Instance.Gamedata.playerProfile.playerName);
                DataManager.Instance.SaveGameData(true);
                // The whole entry is saved but only its first word goes back into the field, so
                // Blue Fox is stored whole and shown as Blue.
                editBox.text = DataManager.Instance.Gamedata.playerProfile.playerName.Split(null)[0];
            }
        }
    }
}
