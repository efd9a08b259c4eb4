/*
 * Wraps the Heyzap SDK for rewarded videos and interstitials behind a singleton. Start launches
 * the SDK, installs one display listener per ad type and fetches one ad of each; the listeners
 * fetch again after completed, failed or hidden ads. Callers pass completion callbacks to
 * ViewRewardBasedVideo or ViewInterstitialAd. These are kept in fields and run once, then cleared,
 * when the listener reports the matching result, while adOpened and adClosed stay set and run on
 * every show and hide. In the editor no ad is shown and the completion callback runs at once.
 */
using Heyzap;
using torrelio.ui.mazemilitia;
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class HeyzapAdManager : MonoBehaviour
    {
        public delegate void RewardVideoSeen();

        public static HeyzapAdManager Instance;

        /// <summary>
        /// Holds at most one pending callback: a later request with a callback replaces it, and a
        /// request without one keeps the earlier one.
        /// </summary>
        private System.Action completedRewardBasedVideo;

        /// <summary>
        /// Public and static, so callers can also set it directly; ViewInterstitialAd overwrites it
        /// when given a callback, and it is cleared after one run.
        /// </summary>
        public static System.Action completeInterstitialSeen;

        public static RewardVideoSeen incompleteRewardVideoClosed;//OnIncompletedRewardBasedVideoClosed

        public static System.Action adOpened;

        public static System.Action adClosed;


        public void ShowInterstitialAd()
        {
            HZInterstitialAd.Show();
        }


        public bool IsRewardVideoAvailable()
        {
            return HZIncentivizedAd.IsAvailable();
        }

        public bool IsInterstitialAvailable()
        {
            return HZInterstitialAd.IsAvailable();
        }

        #region ShowAdsMethodsManagementSection
        /// <summary>
        /// Each one-shot handler clears its field after invoking it, so one stored callback answers
        /// one ad result.
        /// </summary>
        void OnCompletedRewardBasedVideo()
        {
            if (completedRewardBasedVideo != null)
            {
                completedRewardBasedVideo.Invoke();
                completedRewardBasedVideo = null;
            }
        }

        void OnCompleteInterstitialSeen()
        {
            if (completeInterstitialSeen != null)
            {
                completeInterstitialSeen.Invoke();
                completeInterstitialSeen = null;
            }
        }

        void OnIncompletedRewardBasedVideoClosed()
        {
            if (incompleteRewardVideoClosed != null)
            {
                incompleteRewardVideoClosed.Invoke();
                incompleteRewardVideoClosed = null;
            }
        }

        void OnAdOpened()
        {
            if (adOpened != null)
            {
                adOpened.Invoke();
            }
        }

        void OnAdClosed()
        {
            if (adClosed != null)
            {
                adClosed.Invoke();
            }
        }
        /// <summary>
        /// Private overload that checks availability again before showing.
        /// </summary>
        void ViewRewardBasedVideo()
        {
            if (HZIncentivizedAd.IsAvailable())
            {
                DebugHelper.Log("Video available");
                HZIncentivizedAd.Show();
            }
        }

        /// <summary>
        /// With no rewarded video ready, the interstitial path takes over with the same callbacks,
        /// videoNotAvailableAction runs only if no interstitial is ready either, and a fresh
        /// rewarded video is fetched.
        /// </summary>
        public void ViewRewardBasedVideo(System.Action oncomplete = null, System.Action videoNotAvailableAction = null)
        {

            if (!Application.isEditor)
            {
                if (oncomplete != null)
                {
                    completedRewardBasedVideo = oncomplete;
                }
                if (HZIncentivizedAd.IsAvailable())
                {
                    ViewRewardBasedVideo();
                }
                else
                {

                    // The same callback then runs after the interstitial closes instead, so the
                    // reward is given without a rewarded video, and once only.
                    completedRewardBasedVideo = null;
                    ViewInterstitialAd(oncomplete, videoNotAvailableAction);
                    RequestRewardBasedVideo();
                }
            }
            else
            {
                if (oncomplete != null)
                {
                    oncomplete.Invoke();
                }
            }
        }

        /// <summary>
        /// With no interstitial ready, one is fetched and videoNotAvailableAction runs at once, but
        /// oncomplete stays stored and runs when the next interstitial hides.
        /// </summary>
        public void ViewInterstitialAd(System.Action oncomplete = null, System.Action videoNotAvailableAction = null)
        {

            if (!Application.isEditor)
            {
                if (oncomplete != null)
                {
                    completeInterstitialSeen = oncomplete;
                }
                if (HZInterstitialAd.IsAvailable())
                {

                    HZInterstitialAd.Show();
                }
                else
                {
                    RequestInterstitial();
                    if (videoNotAvailableAction != null)
                    {
                        videoNotAvailableAction();
                    }
                }
            }
            else
            {
                if (oncomplete != null)
                {
                    oncomplete.Invoke();
                }
            }
        }

        /// <summary>
        /// Counts watched rewarded videos in PlayerPrefs under rewardVideo, syncs through
        /// AWSManager when the count reaches UpdateChecker's VideoWatchCountForSync, and then
        /// restarts the count at zero. With a threshold of 3, a stored 2 leads to a sync and a
        /// stored 0, while a stored 0 becomes 1.
        /// </summary>
        void OnRewardVideoAdWatched()
        {
            int rewardVideoOpenCount = PlayerPrefs.GetInt("rewardVideo", 0);
            rewardVideoOpenCount += 1;

            if (rewardVideoOpenCount >= UpdateChecker.Instance.VideoWatchCountForSync)
            {
                DebugHelper.Log("Syncing from VideoAd");
                AWSManager.Instance.SyncOnVideoAd();
                rewardVideoOpenCount = 0;
            }

            PlayerPrefs.SetInt("rewardVideo", rewardVideoOpenCount);
        }
        #endregion

        #region HelperMethods
        void RequestRewardBasedVideo()
        {
            HZIncentivizedAd.Fetch();
        }

        void RequestInterstitial()
        {

            HZInterstitialAd.Fetch();
        }
        #endregion

        #region UnityMethods
        void Awake()
        {
            Utility.InitializeSingleton(ref Instance, this, true);
        }

        void Start()
        {
            HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 1);
            // A complete result fetches again, runs the pending reward callback and counts the
            // view; an incomplete result fetches again and runs incompleteRewardVideoClosed
            // instead. Audio is paused from audio_starting until audio_finished.
            HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
            {
                if (adState.Equals("show"))
                {
                    OnAdOpened();
                }
                if (adState.Equals("hide"))
                {
                    OnAdClosed();

                }
                if (adState.Equals("fetch_failed"))
                {
                    RequestRewardBasedVideo();
                }
                if (adState.Equals("incentivized_result_complete"))
                {
                    RequestRewardBasedVideo();
                    OnCompletedRewardBasedVideo();
                    OnRewardVideoAdWatched();
                }
                if (adState.Equals("incentivized_result_incomplete"))
                {
                    RequestRewardBasedVideo();
                    OnIncompletedRewardBasedVideoClosed();
                }

                //Pausing sound
                if (adState.Equals("audio_starting"))
                {
                    AudioManager.Instance.PauseAllAudio(true);
                }

                if (adState.Equals("audio_finished"))
                {
                    AudioManager.Instance.PauseAllAudio(false);
                }
            };
            HZIncentivizedAd.SetDisplayListener(listener);

            // Only a hide runs the stored completion callback; it runs after adClosed, and the
            // next interstitial is then fetched.
            HZInterstitialAd.AdDisplayListener interstitialListener = delegate (string adState, string adTag)
            {
                if (adState.Equals("show"))
                {
                    OnAdOpened();
                }
                if (adState.Equals("hide"))
                {
                    OnAdClosed();
                    OnCompleteInterstitialSeen();
                    RequestInterstitial();
                }
                if (adState.Equals("click"))
                {

                }
                if (adState.Equals("failed"))
                {

                }
                if (adState.Equals("available"))
                {

                }
                if (adState.Equals("fetch_failed"))
                {
                    RequestInterstitial();
                }

                //Pausing sound
                if (adState.Equals("audio_starting"))
                {
                    AudioManager.Instance.PauseAllAudio(true);
                }

                if (adState.Equals("audio_finished"))
                {
                    AudioManager.Instance.PauseAllAudio(false);
                }
            };
            HZInterstitialAd.SetDisplayListener(interstitialListener);
            // The first fetch of each type; later fetches come from the listeners and from
            // requests that find no ad ready.
            RequestRewardBasedVideo();
            RequestInterstitial();
        }
        #endregion

    }
}
