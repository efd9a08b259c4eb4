/*
 * Reads game settings from Firebase Remote Config and gates startup on the remote app version.
 * GetRemoteData registers in-app defaults and starts an asynchronous fetch. FetchComplete
 * activates the fetched values on success, notifies remoteValuesFetched, and in every case sets
 * remoteValueInitiliazed. CheckForUpdatedVersion starts a MEC coroutine that waits on that flag,
 * compares versions, and then either shows an update popup or continues startup by loading the
 * player prefab and then Facebook or the main UI. Each property reads its key at call time, so its
 * value changes once a later fetch is activated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using torrelio.ui.mazemilitia;
using com.ixnenor.mazemilitia;
using Firebase.RemoteConfig;
using Firebase;
using MovementEffects;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
	public class UpdateChecker : MonoBehaviour
	{
		public static UpdateChecker Instance;
		/// <summary>
		/// Only the first instance becomes Instance; a later instance neither replaces it nor is
		/// destroyed.
		/// </summary>
		void Awake()
		{
			if (Instance == null)
			{
				Instance = this;

			}
		}

		/// <summary>
		/// Later parsed as a version and compared with Application.version.
		/// </summary>
		public string UpdatedVersion
		{
			get
			{
				try
				{
					// The literal in each catch is returned only when reading the value throws.
					// Otherwise a key absent from the fetched data resolves to the value given to
					// SetDefaults, and that value can differ from the catch literal; for example,
					// initCash is registered as 100 there but falls back to 0 here.
					ConfigValue value = FirebaseRemoteConfig.GetValue("version_update");
					return (value.StringValue);
				}
				catch
				{
					return "1.0";
				}
			}
		}

		public int MaxHealth
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("maxHealth");
					// LongValue is cast to int unchecked, so a remote value outside the int range
					// wraps around instead of failing.
					return (int)(value.LongValue);
				}
				catch
				{
					return 100;
				}
			}
		}

		public int RateusOn
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("rateusOn");
					return (int)(value.LongValue);
				}
				catch
				{
					return 0;
				}
			}
		}

		public int ShieldTimer
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("shieldTimer");
					return (int)(value.LongValue);
				}
				catch
				{
					return 3;
				}
			}
		}

		public int XpPerKill
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("xpPerKill");
					return (int)(value.LongValue);
				}
				catch
				{
					return 4;
				}
			}
		}

		public int RateAfter
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("rateAfter");
					return (int)(value.LongValue);
				}
				catch
				{
					return 6;
				}
			}
		}
		public int CognitoSyncTime
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("cognitoSyncTime");
					return (int)(value.LongValue);
				}
				catch
				{
					return 2880;
				}
			}
		}

		public string FeedPage1Links
		{
			get
			{
				try
				{
					// The value holds five fields separated by '|', as in the defaults below; this
					// getter returns it unsplit.
					ConfigValue value = FirebaseRemoteConfig.GetValue("feedPage1Links");
					return (value.StringValue);
				}
				catch
				{
					return "#MazeMilitia Highlights|Have a walkthrough towards remarkable features of Maze Militia.|Grasp it!|https://www.shooter.example/highlights/|00";
				}
			}
		}

		public string FeedPage2Links
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("feedPage2Links");
					return (value.StringValue);
				}
				catch
				{
					return "Play With Friends|Learn LAN and Online Multiplayer Connectivity.|Watch|https://www.youtube.com/watch?v=FrQ1noMhWPo|11";
				}
			}
		}
		public string FeedPage3Links
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("feedPage3Links");
					return (value.StringValue);
				}
				catch
				{
					return "Tips and Strategies|Know tactical ideas to head towards victory.|Grab It!|https://www.shooter.example/tips-and-strategies/|00";
				}
			}
		}

		public string FeedPage4Links
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("feedPage4Links");
					return (value.StringValue);
				}
				catch
				{
					return "Upcoming Dynamics|Discover the forthcoming innovative updates.|Know it!|https://www.shooter.example/upcoming-dynamics/|00";
				}
			}
		}
		public int AdOnExit
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("adOnExit");
					return (int)(value.LongValue);
				}
				catch
				{
					return 0;
				}
			}
		}
		public int QuickPlayMaxPlayers
		{
			get
			{
				try
				{
					// Reads the key quickMaxPlayers1, whose registered default is 6, not
					// quickMaxPlayers, whose default is 8.
					ConfigValue value = FirebaseRemoteConfig.GetValue("quickMaxPlayers1");
					return (int)(value.LongValue);
				}
				catch
				{
					return 6;
				}
			}
		}

		public int QuickPlayRoundTime
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("quickPlayRoundTime");
					return (int)(value.LongValue);
				}
				catch
				{
					return 5;
				}
			}
		}


		public int DefaultRoundTime
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("defaultRoundTime");
					return (int)(value.LongValue);
				}
				catch
				{
					return 5;
				}
			}
		}

		public int RoundTimeOnline
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("roundTimeOnline");
					return (int)(value.LongValue);
				}
				catch
				{
					return 5;
				}
			}
		}

		public int RoundTimeOffline
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("roundTimeOffline");
					return (int)(value.LongValue);
				}
				catch
				{
					return 10;
				}
			}
		}

		public int DefaultMap
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("defaultMap");
					return (int)(value.LongValue);
				}
				catch
				{
					return 1;
				}
			}
		}

		public string QuickPlayMapSequence
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("quickPlayMapSeq");
					return (value.StringValue);
				}
				catch
				{
					// The map numbers come back as one comma-separated string.
					return "1,2,3,4,5,6,7,8";
				}
			}
		}

		public int MaxGrenade
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("maxGrenade");
					return (int)(value.LongValue);
				}
				catch
				{
					return 5;
				}
			}
		}

		public int MaxRemoter
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("maxRemoter");
					return (int)(value.LongValue);
				}
				catch
				{
					return 3;
				}
			}
		}

		public int MaxMedKit
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("maxMedKits");
					return (int)(value.LongValue);
				}
				catch
				{
					return 1;
				}
			}
		}

		public int MedKitHealth
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("medKitHealth");
					return (int)(value.LongValue);
				}
				catch
				{
					return 70;
				}
			}
		}

		public int InitCash
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("initCash");
					return (int)(value.LongValue);
				}
				catch
				{
					return 0;
				}
			}
		}

		public int InitGold
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("initGold");
					return (int)(value.LongValue);
				}
				catch
				{
					return 0;
				}
			}
		}

		public int MissionCoins
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("missionCoins");
					return (int)(value.LongValue);
				}
				catch
				{
					return 16000;
				}
			}
		}

		public int DefaultMissionCoins
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("defaultMissionCoins");
					return (int)(value.LongValue);
				}
				catch
				{
					return 8000;
				}
			}
		}

		public int HideRoomBeforeSeconds
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("hideRoomBefore");
					return (int)(value.LongValue);
				}
				catch
				{
					return 30;
				}
			}
		}

		public int VideoWatchCountForSync
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("cognitoVideoSync");
					return (int)(value.LongValue);
				}
				catch
				{
					return 5;
				}
			}
		}

		public string PlayRequestText
		{
			get
			{
				try
				{
					ConfigValue value = FirebaseRemoteConfig.GetValue("playRequestText");
					return (value.StringValue);
				}
				catch
				{
					return "sent you a play request";
				}
			}
		}

		public string PlayChallengeText
		{
			get
			{
				try
				{
					// The key is spelled playChallangeText, which matches its entry in the
					// defaults; both spellings must stay in step.
					ConfigValue value = FirebaseRemoteConfig.GetValue("playChallangeText");
					return (value.StringValue);
				}
				catch
				{
					return "Challange you to Play!";
				}
			}
		}

		/// <summary>
		/// FetchComplete sets this after any fetch outcome, and CheckingLatestVersion polls it.
		/// </summary>
		public bool remoteValueInitiliazed = false;
		/// <summary>
		/// Invoked only when the last fetch status is Success, after the fetched values are
		/// activated; failed or pending fetches never call it.
		/// </summary>
		public System.Action remoteValuesFetched;

		/// <summary>
		/// Must run only once per instance. The defaults dictionary is a field, and Dictionary.Add
		/// throws ArgumentException on a key already present, so a second call fails at the first
		/// Add and never reaches the fetch.
		/// </summary>
		private void InitializeFirebaseRemoteConfig()
		{

			defaults.Add("version_update", "1.0");
			defaults.Add("cognitoSyncTime", "2880");
			defaults.Add("feedPage1Links", "#MazeMilitia Highlights|Have a walkthrough towards remarkable features of Maze Militia.|Grasp it!|https://www.shooter.example/highlights/|00");
			defaults.Add("feedPage2Links", "Play With Friends|Learn LAN and Online Multiplayer Connectivity.|Watch|https://www.youtube.com/watch?v=FrQ1noMhWPo|11");
			defaults.Add("feedPage3Links", "Tips and Strategies|Know tactical ideas to head towards victory.|Grab It!|https://www.shooter.example/tips-and-strategies/|00");
			defaults.Add("feedPage4Links", "Upcoming Dynamics|Discover the forthcoming innovative updates.|Know it!|https://www.shooter.example/upcoming-dynamics/|00");
			defaults.Add("roundTimeOnline", "5");
			defaults.Add("roundTimeOffline", "10");
			defaults.Add("defaultRoundTime", "5");
			defaults.Add("quickPlayRoundTime", "5");
			defaults.Add("quickMaxPlayers", "8");
			defaults.Add("quickMaxPlayers1", "6");

			defaults.Add("defaultMap", "1");
			defaults.Add("quickPlayMapSeq", "1,2,3,4,5,6,7,8");

			defaults.Add("maxGrenade", "5");
			defaults.Add("maxRemoter", "3");
			defaults.Add("maxMedKits", "1");
			defaults.Add("medKitHealth", "70");

			defaults.Add("initCash", "100");
			defaults.Add("initGold", "20");

			defaults.Add("adOnExit", "0");

			defaults.Add("hideRoomBefore", "30");
			defaults.Add("cognitoVideoSync", "5");
			defaults.Add("missionCoins", "16000");
			defaults.Add("defaultMissionCoins", "8000");
			defaults.Add("playRequestText", "Sent you a play request");

			// These defaults are ints rather than strings, and the getters read both kinds through
			// LongValue.
			defaults.Add("rateusOn",0);
			defaults.Add("rateAfter",6);
			defaults.Add("shieldTimer",3);
			defaults.Add("xpPerKill",4);
			defaults.Add("maxHealth",100);
			defaults.Add("playChallangeText", "Challange you to Play!");

			// SetDefaults runs before the fetch so the getters have values while the fetch is in
			// flight or after it fails.
			FirebaseRemoteConfig.SetDefaults(defaults);

			FetchData();
		}

		void GetFirebaseRemoteValues()
		{


		}
		public void FetchData()
		{
			// This is a one-hour cache expiration: if values were fetched less than an hour ago,
			// the cached data is reused instead of making a network request.
			System.Threading.Tasks.Task fetchTask =
						FirebaseRemoteConfig.FetchAsync(
				new System.TimeSpan(1, 0, 0));
			// FetchComplete runs as a task continuation whether the task succeeds, faults or is
			// canceled.
			fetchTask.ContinueWith(FetchComplete);
		}

		private void OnRemoteValuesFetched()
		{
			if (remoteValuesFetched != null)
			{
				remoteValuesFetched();
			}
		}
		private void FetchComplete(System.Threading.Tasks.Task fetchTask)
		{
			// The task outcome is only logged here; the decisions below depend on
			// Info.LastFetchStatus.
			if (fetchTask.IsCanceled)
			{
				DebugHelper.Log("Fetch canceled.");
			}
			else if (fetchTask.IsFaulted)
			{
				DebugHelper.Log("Fetch encountered an error.");
			}
			else if (fetchTask.IsCompleted)
			{
				DebugHelper.Log("Fetch completed successfully!");
			}

			var info = FirebaseRemoteConfig.Info;
			switch (info.LastFetchStatus)
			{
				case LastFetchStatus.Success:
					// Subscribers are notified after ActivateFetched, so getters called inside the
					// callback return the fetched values.
					bool activated =FirebaseRemoteConfig.ActivateFetched();
					OnRemoteValuesFetched();
					DebugHelper.Log(System.String.Format("Remote data loaded and ready (last fetch time {0} and Actived {1}).",
									   info.FetchTime,activated));
					break;
				case LastFetchStatus.Failure:
					// Any failure reason other than Error or Throttled is not logged.
					switch (info.LastFetchFailureReason)
					{
						case FetchFailureReason.Error:
							DebugHelper.Log("Fetch failed for unknown reason");
							break;
						case FetchFailureReason.Throttled:
							DebugHelper.Log("Fetch throttled until " + info.ThrottledEndTime);
							break;
					}
					break;
				case LastFetchStatus.Pending:
					DebugHelper.Log("Latest Fetch call still pending.");
					break;
			}
			// Set once the fetch has finished, so readers waiting on this flag see the fetched
			// values (or, when it failed, the defaults).
			remoteValueInitiliazed = true;
		}

		public Dictionary<string, object> defaults = new Dictionary<string, object>();
		/// <summary>
		/// This public entry point sets the defaults and starts the first fetch, so the one-call
		/// rule of InitializeFirebaseRemoteConfig applies to it.
		/// </summary>
		public void GetRemoteData()
		{
			InitializeFirebaseRemoteConfig();
		}

		public void CheckForUpdatedVersion()
		{
            // Starts CheckingLatestVersion on MEC's Timing scheduler, where it waits for the fetch
            // flag.
            Timing.RunCoroutine(CheckingLatestVersion());
        }

		/// <summary>
		/// Unlike the coroutine, this reads the value at once without waiting for the fetch, so
		/// before activation it compares against the registered default. A value that does not
		/// parse throws, because nothing here catches it.
		/// </summary>
		public bool IsLatestVersionAvailable()
		{
			// Compares the versions part by part, in any culture: "1.10" is newer than "1.9", and
			// "1.2.3" reads as three parts.
			System.Version serverVersion = System.Version.Parse(FirebaseRemoteConfig.GetValue("version_update").StringValue);
			System.Version currentVersion = System.Version.Parse(Application.version);
			if (currentVersion < serverVersion)
			{

				// Shows the update message in the shared no-internet popup; the three bool flags
				// are passed as given.
				StartGameUI.Instance.noInternetPopup.SetTextMessage("Please Update to version " + serverVersion ,false,true,false);
				StartGameUI.Instance.noInternetPopup.gameObject.SetActive(true);
				return true;

               


            }
			else
			{
				return false;
			}
		}

        IEnumerator<float> CheckingLatestVersion()
        {



			// Each pass yields 0f twice, and in MEC each 0f waits one frame, so the flag is
			// checked every second frame.
			while (!remoteValueInitiliazed)
            {
                yield return 0f;
                yield return 0f;
            }
			
            DebugHelper.Log("Remote Version :" + FirebaseRemoteConfig.GetValue("version_update").StringValue);

            // A missing version part compares as lower: a remote "1.2.0" counts as newer than an
            // app version of "1.2". Version.Parse also throws on a single-part string such as "1".
            System.Version serverVersion = System.Version.Parse(FirebaseRemoteConfig.GetValue("version_update").StringValue);
             DebugHelper.Log("Remote Version converted : " + serverVersion+"CurrentVersion ---- "+ Application.version);

			System.Version currentVersion = System.Version.Parse(Application.version);
			if (currentVersion < serverVersion)
			{
                StartGameUI.Instance.noInternetPopup.SetTextMessage("Enjoy The New Version " + serverVersion ,false,true,false);
				StartGameUI.Instance.noInternetPopup.gameObject.SetActive(true);
                // Stops here when an update exists, so the prefab load and login steps below never
                // run in that case.
                yield break;
			}

			// Reached only when the app version is equal to or newer than the remote one.
			PrefabManager.Instance.LoadPlayerPrefab();

			// A stored "success" login goes to FbInit(true); any other state opens the main UI
			// directly.
			if (PlayerPrefs.HasKey("isFBLogin") && PlayerPrefs.GetString("isFBLogin") == "success")
			{
				MyFB.Instance.FbInit(true);
			}
			else
			{
	            StartGameUI.Instance.EnableMainUI();

				int tutorialFlag = PlayerPrefs.GetInt("Tutorial", 0);
				// The loading screen is hidden here only when the Tutorial preference equals 1;
				// with no saved value, the default of 0 leaves it shown.
				if (tutorialFlag == 1)
				{
					StartScreenUIManager.Instance.EnableLoadingScreen(false);

				}
			}




		}

        
    }
}
