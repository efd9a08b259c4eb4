using System;
using Ixnenor.MazeMilitia.Gameplaycode;
using UnityEngine;
using UnityEngine.UI;

namespace torrelio.ui.mazemilitia
{
	/// <summary>
	/// Level-up reward popup. The new level is read from the "NewLevel" PlayerPrefs key, and the
	/// base reward is granted once the gun animation starts, or when the popup closes before.
	/// </summary>
	public class LevelupgradePopup : MonoBehaviour
	{
		#region public variables

		[Header("Arrays")]
		public int[] BonusCaseValue;
		public int[] BonusGoldValue;
		[Header("References")]
		public Text CaseValueText;
		public Text GoldValueText;
		public Text newLevelText;
		public Image MedalImage;
		public Image congoImage;
		public Image CalimBG;
		public Image DoubleClaimBG;
		public Button twoXBonusBtn;
		public GameObject gunAnimation;
		[HideInInspector]
		public int totalCash;
		[HideInInspector]
		public int totalGold;
		public float startGunAnimation = 2.5f;
		#endregion

		#region private variables

		Atlas medalSpritesAtlas;

		#endregion

		#region Override methods
		public void OpenPopup()
		{
			medalSpritesAtlas = AtlasManager.Instance.LoadAtlasAtPath
				  ("GUI/Medal/" + MainMenuManager.Instance.GetMedalAtlasName(PlayerPrefs.GetInt("NewLevel")));
			medalSpritesAtlas.AssignSprite(MedalImage, "" + PlayerPrefs.GetInt("NewLevel"));
			newLevelText.text = "Level " + PlayerPrefs.GetInt("NewLevel");
			CaseValueText.text = "<size=12>x</size> " + totalCash;
			GoldValueText.text = "<size=12>x</size> " + totalGold;
			CalimBG.gameObject.SetActive(true);
			DoubleClaimBG.gameObject.SetActive(false);
		}

		void After2xClaim()
		{
			// Only doubles the labels; the real second payment comes from OnClickClaimButton,
			// which adds the totals again after the first grant.
			CaseValueText.text = "<size=12>x</size> " + totalCash * 2;
			GoldValueText.text = "<size=12>x</size> " + totalGold * 2;
			twoXBonusBtn.gameObject.SetActive(false);
			DoubleClaimBG.gameObject.SetActive(true);
			CalimBG.gameObject.SetActive(false);
		}
		void OnEnable()
		{
			// OpenPopup runs as the scale tween starts, so the contents are filled in before the
			// popup becomes visible.
			LeanTween.scale(transform.GetChild(0).gameObject, Constants.vector3One, .2f).setEase(LeanTweenType.easeInOutCubic).setOnStart(delegate { OpenPopup(); });
			AudioManager.Instance.PlaySFX("Level Up");

			// Records the level as seen so that the same level-up is not shown again.
			PlayerPrefs.SetInt("OldLevel", PlayerPrefs.GetInt("NewLevel"));
			this.InvokeAction(GunAnimationStart, startGunAnimation);
		}

		void OnDisable()
		{
			AtlasManager.Instance.RemoveAtlas("GUI/Medal/" + MainMenuManager.Instance.GetMedalAtlasName(PlayerPrefs.GetInt("NewLevel")));
			MedalFadeOut();
			// Closed before the gun animation started: the base reward is granted now, as the
			// delayed grant stops with the popup.
			if (!gunAnimation.activeSelf)
			{
				OnClickClaimButton();
			}
			// The totals are cleared on close, so the caller must set them again before the next
			// opening.
			totalCash = 0;
			totalGold = 0;
			gunAnimation.SetActive(false);
			// Closing this popup opens the next popup waiting in the sequence.
			MainMenuManager.Instance.popupSequencers.OpenPopupInSequence();
		}
		#endregion

		void MedalFadeOut()
		{
			Color c = MedalImage.color;
			c.a = 0.5f;
			MedalImage.color = c;
		}
		#region public methods
		/// <summary>
		/// Claimbuttons the clicked.
		/// </summary>
		private void OnClickClaimButton()
		{
			DataManager.Instance.Gamedata.Cash += totalCash;
			DataManager.Instance.Gamedata.Gold += totalGold;
			DataManager.Instance.SaveGameData();
		}

		/// <summary>
		/// Raises the X2 bonus button clicked event.
		/// </summary>
		public void OnX2BonusButtonClicked()
		{
			// Only a completed rewarded video grants the extra payout; failure shows a message and
			// gives nothing.
			HeyzapAdManager.Instance.ViewRewardBasedVideo
		  (delegate
			{
				After2xClaim();
				OnClickClaimButton();
				Analytics.LogEvent("Dbonus_LU");// Double_Level_upbonus_managing;
			},
			delegate
			{
				MainMenuManager.Instance.popupPanel1.SetAtlasPopupValue("Video inventory not available, Please try later.", null, true, false);
				MainMenuManager.Instance.popupPanel1.OpenPopup();
			});
		}

		/// <summary>
		/// Raises the close button click event.
		/// </summary>
		public void OnCloseButtonClick()
		{
			LeanTween.scale(gameObject.transform.GetChild(0).gameObject, Constants.vector3One * 0.5f, .2f).setEase(LeanTweenType.easeInOutCubic).setOnComplete
		  (delegate
			{
				gameObject.SetActive(false);
			});
		}
		#endregion
		void GunAnimationStart()
		{
			gunAnimation.SetActive(true);
			// The base reward is granted and saved when the gun animation starts,
			// startGunAnimation seconds after opening, whether or not the player presses claim,
			// or on an earlier close.
			OnClickClaimButton();
		}
	}


}
