/*
 * Shows the unlocked achievements recorded in game data and pays out the gold reward stored in
 * PlayerPrefs. On enable, a reward of zero or less closes the popup at once. Otherwise it fills
 * the list, starts a staggered reveal and credits the gold straight away. A rewarded video can pay
 * the same amount again. On disable the items are destroyed and the next popup in the sequence is
 * opened.
 */
namespace torrelio.ui.mazemilitia
{
    using UnityEngine;
    using System;
    using UnityEngine.UI;
    using Ixnenor.MazeMilitia.Gameplaycode;
    using System.Collections.Generic;
    using MovementEffects;
    using System.Collections;

    //<summary>
    // popup for unlocked achievements
    //</summary>
    public class AchivementPopup : MonoBehaviour
    {
        #region Variables

        #region Editor Variables

        public GameObject oneAchievement;
        public ScrollRect achievementStore;
        public Image CalimBG;

        public Image DoubleClaimBG;
        public Button twoXBonusBtn;

        public Text goldValue;
        #endregion

        int achivementEarning = 0;

        #endregion

        void OnEnable()
        {
            // The gold reward was stored by earlier play. With none, the popup closes itself.
            achivementEarning = PlayerPrefs.GetInt("AchivementGift");

            if (achivementEarning <= 0)
            {
                // Deactivating here still runs OnDisable, so the next popup in the sequence opens
                // even when nothing was shown.
                gameObject.SetActive(false);
                return;
            }

            AudioManager.Instance.PlaySFX("Level Up", null, 0.0f);
            SetDetails();
        }

        void OnDisable()
        {
            ClearAchivements();
            MainMenuManager.Instance.popupSequencers.OpenPopupInSequence();
        }

        private void ClearAchivements()
        {
            if (achievementStore.content.childCount > 0)
            {
                // Destroy is deferred to the end of the frame, so childCount does not shrink
                // during the loop and every item is reached. Child 0 of each item holds the icon
                // loaded in AchivementInstantiat.
                for (int i = 0; i < achievementStore.content.childCount; i++)
                {
                    MainMenuManager.Instance.UnloadResourceImage(achievementStore.content.GetChild(i).transform.GetChild(0).GetComponent<Image>());
                    Destroy(achievementStore.content.GetChild(i).gameObject);
                }
            }
        }

        /// <summary>
        /// Sets the details of the achievements.
        /// </summary>
        private void SetDetails()
        {
            CalimBG.gameObject.SetActive(true);
            DoubleClaimBG.gameObject.SetActive(false);
            // Rich text shrinks the x, so a reward of 50 shows as a small x followed by 50.
            goldValue.text = "<size=12>x</size>  " + achivementEarning;

            AchivementInstantiat(achievementStore);
            // The gold is credited as the popup opens, not on a button press. The list has to be
            // built first, because the claim clears unlockedAchievementsName.
            OnClaimButtonClick();
        }

        /// <summary>
        /// Acchivements the instantiat.
        /// </summary>
        /// <param name="scrollRect">Scroll rect.</param>
        private void AchivementInstantiat(ScrollRect scrollRect)
        {
            for (int i = 0; i < DataManager.Instance.Gamedata.unlockedAchievementsName.Count; i++)
            {
                // Child 0 of each copy gets the icon at Achievement/ plus the name, and child 1
                // gets the name in upper case.
                GameObject obj = Instantiate(oneAchievement, scrollRect.content.transform);
                MainMenuManager.Instance.LoadSprite(obj.transform.GetChild(0).GetComponent<Image>(), "Achievement/" + DataManager.Instance.Gamedata.unlockedAchievementsName[i]);
                obj.transform.GetChild(1).GetComponent<Text>().text = DataManager.Instance.Gamedata.unlockedAchievementsName[i].ToUpper();
                obj.transform.localScale = Constants.vector3One;
                obj.SetActive(true);
            }

            Timing.RunCoroutine(AchivementsShow());
        }

        private IEnumerator<float> AchivementsShow()
        {
            // Items are revealed one at a time, 0.9 seconds apart, so with five items the last one
            // starts flashing after 3.6 seconds.
            for (int j = 0; j < achievementStore.content.childCount; j++)
            {
                for (int k = 0; k < achievementStore.content.GetChild(j).childCount; k++)
                {
                    achievementStore.content.GetChild(j).GetChild(k).gameObject.SetActive(true);
                }

                // ReSharper disable once Unity.UnityComponentNotResolved
                achievementStore.content.GetChild(j).GetComponent<FlashAnimation>().StartAnimation();
                yield return Timing.WaitForSeconds(0.9f);
            }
        }

        /// <summary>
        /// After the 2x claim.
        /// </summary>
        private void After2xClaim()
        {
            // Only the display doubles here; the extra gold comes from the second
            // OnClaimButtonClick call in the video callback.
            goldValue.text = "<size=12>x</size>  " + (achivementEarning * 2);
            twoXBonusBtn.gameObject.SetActive(false);
            DoubleClaimBG.gameObject.SetActive(true);
            CalimBG.gameObject.SetActive(false);
        }

        /// <summary>
        /// Raises the claim button click event.
        /// </summary>
        private void OnClaimButtonClick()
        {
            DataManager.Instance.Gamedata.Gold += achivementEarning;
            DataManager.Instance.Gamedata.unlockedAchievementsName.Clear();
            // Zeroing the stored reward before saving makes the next OnEnable close the popup
            // instead of paying again.
            PlayerPrefs.SetInt("AchivementGift", 0);
            DataManager.Instance.SaveGameData(false);
        }

        #region Public Methods

        /// <summary>
        /// Call on close button clicked.
        /// </summary>
        public void OnCloseButtonClick()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Call on 2x claim button click.
        /// </summary>
        public void On2xClaimButtonClick()
        {
            // On success the base amount is added a second time, which makes double in total. On
            // failure an OK-only message is shown and nothing is credited.
            HeyzapAdManager.Instance.ViewRewardBasedVideo(
                delegate
                {
                    Analytics.LogEvent("Dbonus_AU");
                    After2xClaim();
                    OnClaimButtonClick();
                },
                delegate
                {
                    MainMenuManager.Instance.popupPanel1.SetAtlasPopupValue("Video inventory not available, Please try later.",
                        null, true, false, false, false, "OK");
                    MainMenuManager.Instance.popupPanel1.OpenPopup();
                });
        }
        #endregion
    }
}
