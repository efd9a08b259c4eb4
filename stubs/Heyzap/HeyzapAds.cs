// Stand-in for the Heyzap ad SDK: ads are available once fetched and "play" at once when shown.
using System;
using UnityEngine;

namespace Heyzap
{
    public class HeyzapAds
    {
        public static void Start(string publisher_id, int options)
        {
            Engine.Record("Heyzap start " + publisher_id);
        }
    }

    /// <summary>
    /// The state of one ad kind (T), shared by the two ad classes.
    /// </summary>
    public abstract class HZAd<T>
    {
        private static bool available;
        protected static Action<string, string> displayListener;

        /// <summary>
        /// Stand-in setting: the ad network has no ad of this kind, so none is available.
        /// </summary>
        public static bool NoFill;

        static HZAd()
        {
            Engine.Resetting += () =>
            {
                available = false;
                displayListener = null;
                NoFill = false;
            };
        }

        public static void Fetch()
        {
            available = true;
        }

        public static bool IsAvailable()
        {
            return available && !NoFill;
        }

        /// <summary>
        /// Consumes the ad and reports show, the audio states, the result (if any) and hide.
        /// </summary>
        protected static void Play(string result)
        {
            if (!IsAvailable())
            {
                return;
            }
            available = false;
            Engine.Record("Ad shown: " + typeof(T).Name);
            foreach (string state in new[] { "show", "audio_starting", result, "audio_finished", "hide" })
            {
                if (state != null && displayListener != null)
                {
                    displayListener(state, "default");
                }
            }
        }
    }

    public class HZIncentivizedAd : HZAd<HZIncentivizedAd>
    {
        public delegate void AdDisplayListener(string state, string tag);

        /// <summary>
        /// Stand-in setting: whether a shown video is watched to the end.
        /// </summary>
        public static bool CompleteResult = true;

        static HZIncentivizedAd()
        {
            Engine.Resetting += () => CompleteResult = true;
        }

        public static void Show()
        {
            Play(CompleteResult ? "incentivized_result_complete" : "incentivized_result_incomplete");
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            displayListener = listener.Invoke;
        }
    }

    public class HZInterstitialAd : HZAd<HZInterstitialAd>
    {
        public delegate void AdDisplayListener(string state, string tag);

        public static void Show()
        {
            Play(null);
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            displayListener = listener.Invoke;
        }
    }
}
