using UnityEngine;
using UnityEngine.UI;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Popup that shows what a crate gave.
    /// </summary>
    public class CratePopUp : MonoBehaviour
    {
        [SerializeField] private Text messageText;
        [SerializeField] private Image giftImage;

        public void SetSpriteMessage(string message, Sprite sprite)
        {
            messageText.text = message;
            giftImage.sprite = sprite;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Shown name of a gun, as its gun select button shows it.
        /// </summary>
        public string FindGiftGunsName(string gunName)
        {
            return MainMenuManager.Instance.inGameRespawn.FindGunNameForPopup(gunName);
        }

        public Sprite FindGiftGunsSprite(string gunName)
        {
            return SpriteManager.Instance.LoadSpriteAtPath("GunImage/" + gunName);
        }
    }
}
