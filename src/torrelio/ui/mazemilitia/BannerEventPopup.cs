namespace torrelio.ui.mazemilitia
{
    using UnityEngine;
    using System;
    using UnityEngine.UI;
    using Ixnenor.MazeMilitia.Gameplaycode;
    //<summary>
    // Banner event popup.
    //</summary>
    public class BannerEventPopup : MonoBehaviour
    {
        /// <summary>
        /// The buttons and callbacks below are shared by two layouts: the OK/Yes pair set by
        /// PopupUIManager and the equip/pay/buy/close set by ButtonManager. Each setup call hides
        /// the other group.
        /// </summary>
        public Button okButton;
        public Button yesButton;
        public Button equipButton;
        public Button payButton, buyButton;
        public Button closeButton;
        public Action methodAfterYes;
        public Action methodAfterOk;
        public Action methodAfterEquip;
        public Action methodAfterClose;
        public Text textMessage;
        public Text dailyBonusText;
        public Image giftImage;
        private bool isLoaded;
        private string giftGun;
        private Action payButtonClickListener, buyButtonClickListener;

        private void OnDisable()
        {
            if (!isLoaded)
            {
                // Atlas sprites loaded through LoadSprite are released here, but a sprite passed
                // to SetSpritePopupValue (isLoaded true) belongs to the caller and is left alone.
                MainMenuManager.Instance.UnloadResourceImage(giftImage);
            }

            // Reset so the next open starts from the atlas path unless SetSpritePopupValue runs
            // again.
            isLoaded = false;
            MainMenuManager.Instance.UnloadResourceImage(okButton.image);
            // Hidden scale lets a later non-flash setup call restore it to one, so a flash popup
            // does not show the image at full size first.
            giftImage.transform.localScale = Constants.vector3Zero;
            if (!(String.IsNullOrEmpty(giftGun)))
            {
                giftGun = null;
            }

            // All one-shot callbacks are dropped on disable, so a caller must assign them after
            // the setup call and before every open.
            if (methodAfterOk != null)
            {
                methodAfterOk = null;
            }

            if (methodAfterYes != null)
            {
                methodAfterYes = null;
            }

            if (methodAfterEquip != null)
            {
                methodAfterEquip = null;
            }

            if (methodAfterClose != null)
            {
                methodAfterClose = null;
            }

            payButtonClickListener = null;
            buyButtonClickListener = null;
        }

        /// <summary>
        /// Sets the atlas popup value.
        /// </summary>
        /// <param name="msg">Message.</param>
        /// <param name="spriteName">Sprite name.</param>
        /// <param name="ok">If set to <c>true</c> ok.</param>
        /// <param name="img">If set to <c>true</c> image.</param>
        /// <param name="lr">If set to <c>true</c> lr.</param>
        /// <param name="flash">If set to <c>true</c> flash.</param>
        /// <param name="okName">Ok name.</param>
        public void SetAtlasPopupValue(string msg, string spriteName, bool ok = false, bool img = true, bool lr = false, bool flash = false, string okName = "OK")
        {
            if (flash)
            {
                gameObject.GetComponent<FlashAnimation>().StartAnimation();
            }
            else
            {
                // Flash mode leaves the scale to FlashAnimation; only the plain path shows the
                // image at once.
                giftImage.transform.localScale = Constants.vector3One;
            }

            // A null or empty name keeps whatever sprite the image already holds.
            if (!String.IsNullOrEmpty(spriteName))
            {
                MainMenuManager.Instance.LoadSprite(giftImage, spriteName);
            }

            textMessage.text = msg;
            PopupUIManager(ok, img, lr, okName);
        }

        /// <summary>
        /// Sets the sprite popup value.
        /// </summary>
        /// <param name="msg">Message.</param>
        /// <param name="sprite">Sprite.</param>
        /// <param name="ok">If set to <c>true</c> ok.</param>
        /// <param name="img">If set to <c>true</c> image.</param>
        /// <param name="lr">If set to <c>true</c> lr.</param>
        public void SetSpritePopupValue(string msg, Sprite sprite, bool ok = false, bool img = true, bool lr = false)
        {
            giftImage.transform.localScale = Constants.vector3One;
            isLoaded = true;
            textMessage.text = msg;
            giftImage.sprite = sprite;
            PopupUIManager(ok, img, lr, "OK");
        }

        private void PopupUIManager(bool _ok = false, bool imgBool = true, bool _rl = false, string okName = "OK")
        {
            okButton.gameObject.SetActive(true);

            giftImage.gameObject.SetActive(imgBool);
            // Without an image the text moves up and left, to (60, 10), to fill the empty space;
            // with an image it sits at (65, -20).
            textMessage.transform.localPosition = (!imgBool) ? new Vector3(60.0f, 10.0f, 0) : new Vector3(65, -20,0);

            // Two-button mode: okButton turns into the "No" button and the yes button appears
            // beside it. _rl swaps which of the two sits on the left at x 0 and which on the right
            // at x 125.
            if (!_ok)
            {
                if (_rl)
                {
                    yesButton.transform.localPosition = new Vector3(0.0f, -80.0f, 0);
                    okButton.transform.localPosition = new Vector3(125.0f, -80.0f, 0.0f);
                }
                else
                {
                    yesButton.transform.localPosition = new Vector3(125.0f, -80.0f, 0);
                    okButton.transform.localPosition = new Vector3(0.0f, -80.0f, 0.0f);
                }

                okButton.transform.GetChild(0).GetComponent<Text>().text = "No";
                MainMenuManager.Instance.LoadSprite(okButton.image, "Popup/PopupBlue");
            }
            else
            {
                MainMenuManager.Instance.LoadSprite(okButton.image, "Popup/PopupGreen");
                // A single OK button is centred at x 60, midway between the two-button slots at 0
                // and 125.
                okButton.transform.localPosition = new Vector3(60.0f, -80.0f, 0.0f);
                okButton.transform.GetChild(0).GetComponent<Text>().text = okName;
            }

            yesButton.gameObject.SetActive(!_ok);
            // Called with no arguments, so equip, pay, buy and close are all hidden in the OK/Yes
            // layout.
            ButtonManager();
        }

        /// <summary>
        /// Sets the popup for pay buy equip button.
        /// </summary>
        /// <param name="_msg">Message.</param>
        /// <param name="sName">S name.</param>
        /// <param name="_img">If set to <c>true</c> image.</param>
        /// <param name="flash">If set to <c>true</c> flash.</param>
        /// <param name="equip">If set to <c>true</c> equip.</param>
        /// <param name="pay">If set to <c>true</c> pay.</param>
        /// <param name="buy">If set to <c>true</c> buy.</param>
        /// <param name="path">Path.</param>
        public void SetPopupForPayBuyEquipButton(string _msg, string sName = null, bool _img = true, bool flash = false, bool equip = false, bool pay = false, bool buy = false, string path = null)
        {
            if (flash)
            {
                gameObject.GetComponent<FlashAnimation>().StartAnimation();
            }
            else
            {
                giftImage.transform.localScale = Constants.vector3One;
            }

            // Stored even when null; OnEquipButtonClicked later passes this name to
            // EquipGunChange.
            giftGun = sName;
            if (!String.IsNullOrEmpty(sName))
            {
                // path is prefixed as given, so it must end with its own separator; a null path
                // adds nothing.
                MainMenuManager.Instance.LoadSprite(giftImage, path + sName);
            }

            giftImage.gameObject.SetActive(_img);
            textMessage.text = _msg;

            okButton.gameObject.SetActive(false);
            yesButton.gameObject.SetActive(false);

            // This layout always shows the close button, so the popup can be dismissed whatever
            // else is hidden.
            ButtonManager(equip, pay, buy, true);
        }

        /// <summary>
        /// Buttons the manager.
        /// </summary>
        private void ButtonManager(bool equip = false, bool pay = false, bool buy = false, bool close = false)
        {
            equipButton.gameObject.SetActive(equip);
            payButton.gameObject.SetActive(pay);
            buyButton.gameObject.SetActive(buy);
            closeButton.gameObject.SetActive(close);
        }

        //open popup 
        /// <summary>
        /// Opens the popup.
        /// </summary>
        /// <param name="dText">If set to <c>true</c> d text.</param>
        /// <param name="applyAnimation">If set to <c>true</c> apply animation.</param>
        public void OpenPopup(bool dText = false, bool applyAnimation = true)
        {
            dailyBonusText.gameObject.SetActive(dText);

            if (applyAnimation)
            {
                // The panel child starts at zero scale and grows over 0.2 s; the root is activated
                // in setOnStart so it never shows a frame at full size before the tween.
                gameObject.transform.GetChild(0).localScale = Constants.vector3Zero;
                LeanTween.scale(gameObject.transform.GetChild(0).gameObject, Constants.vector3One, 0.2f).setEase(LeanTweenType.easeOutBack).setOnStart(() =>
                    {
                        gameObject.SetActive(true);
                    });
            }
            else
            {
                gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Ons the yes button clicked.
        /// </summary>
        public void OnYesButtonClicked()
        {
            if (methodAfterYes != null)
            {
                // Each callback runs at most once, and is cleared before the popup hides in
                // OnNoButtonClicked.
                methodAfterYes();
                methodAfterYes = null;
            }

            // Yes also runs the OK callback, if one is set, because it closes through the No path.
            OnNoButtonClicked();
        }

        /// <summary>
        /// Ons the close button clicked.
        /// </summary>
        public void OnCloseButtonClicked()
        {
            if (methodAfterClose != null)
            {
                methodAfterClose();
                methodAfterClose = null;
            }

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Ons the no button clicked.
        /// </summary>
        public void OnNoButtonClicked()
        {
            if (methodAfterOk != null)
            {
                methodAfterOk();
                methodAfterOk = null;
            }

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Ons the equip button clicked.
        /// </summary>
        public void OnEquipButtonClicked()
        {
            // The game is saved right after equipping, before the equip callback runs.
            MainMenuManager.Instance.EquipGunChange(giftGun);
            DataManager.Instance.SaveGameData(false);

            if (methodAfterEquip != null)
            {
                methodAfterEquip();
                methodAfterEquip = null;
            }

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Registers the pay button.
        /// </summary>
        /// <param name="action">Action.</param>
        public void RegisterPayButton(Action action)
        {
            // Listeners are combined with +=, so several registrations all fire on one click and
            // are then cleared together, or on disable.
            payButtonClickListener += action;
        }

        /// <summary>
        /// Registers the buy button.
        /// </summary>
        /// <param name="action">Action.</param>
        public void RegisterBuyButton(Action action)
        {
            buyButtonClickListener += action;
        }

        /// <summary>
        /// Ons the pay button clicked.
        /// </summary>
        public void OnPayButtonClicked()
        {
            if (payButtonClickListener != null)
            {
                payButtonClickListener();
                payButtonClickListener = null;
            }

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Ons the buy button clicked.
        /// </summary>
        public void OnBuyButtonClicked()
        {
            if (buyButtonClickListener != null)
            {
                buyButtonClickListener();
                buyButtonClickListener = null;
            }

            gameObject.SetActive(false);
        }
    }
}
