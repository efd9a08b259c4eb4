namespace torrelio.ui.mazemilitia
{
    using UnityEngine;
    using System;
    using UnityEngine.UI;
    using Ixnenor.MazeMilitia.Gameplaycode;

    //<summary>
    // General popup panel.
    //</summary>
    public class PopupPanel1 : MonoBehaviour
    {
        /// <summary>
        /// Same members and behaviour as BannerEventPopup. Set buttons and callbacks first, then
        /// call OpenPopup.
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
                // Sprites loaded through the atlas path are released on disable; a sprite given to
                // SetSpritePopupValue is the caller's and is not unloaded.
                MainMenuManager.Instance.UnloadResourceImage(giftImage);
            }

            isLoaded = false;
            MainMenuManager.Instance.UnloadResourceImage(okButton.image);
            giftImage.transform.localScale = Constants.vector3Zero;
            if (!(String.IsNullOrEmpty(giftGun)))
            {
                giftGun = null;
            }

            // The one-shot callbacks are cleared on disable, so assign them after setup and before
            // each open.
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
                giftImage.transform.localScale = Constants.vector3One;
                
            }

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
            // Text sits at (60, 10) with no image and at (65, -20) with one.
            textMessage.transform.localPosition = (!imgBool) ? new Vector3(60.0f, 10.0f, 0) : new Vector3(65, -20,0);

            if (!_ok)
            {
                // okButton becomes "No" next to Yes; _rl swaps their x positions, 0 and 125.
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
                // A lone OK button is centred at x 60.
                okButton.transform.localPosition = new Vector3(60.0f, -80.0f, 0.0f);
                okButton.transform.GetChild(0).GetComponent<Text>().text = okName;
            }

            yesButton.gameObject.SetActive(!_ok);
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
          
            giftGun = sName;
            if (!String.IsNullOrEmpty(sName))
            {
                // path is joined directly to the name and needs its own trailing separator.
                MainMenuManager.Instance.LoadSprite(giftImage, path + sName);
            }

            giftImage.gameObject.SetActive(_img);
            textMessage.text = _msg;

            okButton.gameObject.SetActive(false);
            yesButton.gameObject.SetActive(false);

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
                // The scale tween begins from zero, and the root is turned on when it starts.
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
                methodAfterYes();
                methodAfterYes = null;
            }

            // Yes goes on to run the OK callback too, then hides.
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
            MainMenuManager.Instance.EquipGunChange(giftGun);
            // Saved before the equip callback runs.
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
            // Registrations stack and are cleared after firing on click, or on disable.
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
