using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Fades the screen to the color of its Image and back.
    /// </summary>
    public class ScreenFader : MonoBehaviour
    {
        public static ScreenFader Instance;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Fades in over fadeInTime, calls onFadedIn while the screen is covered, then fades out
        /// over fadeOutTime and calls onFadedOut.
        /// </summary>
        public void StartFadeInOut(float fadeInTime, float fadeOutTime, Action onFadeInStart, Action onFadedIn, Action onFadedOut = null)
        {
            StartCoroutine(FadingInOut(fadeInTime, fadeOutTime, onFadeInStart, onFadedIn, onFadedOut));
        }

        /// <summary>
        /// Fades in over time and leaves the screen covered.
        /// </summary>
        public void FadeIn(float time, Action onStart, Action onComplete)
        {
            StartCoroutine(Fading(0f, 1f, time, onStart, onComplete));
        }

        IEnumerator FadingInOut(float fadeInTime, float fadeOutTime, Action onFadeInStart, Action onFadedIn, Action onFadedOut)
        {
            yield return Fading(0f, 1f, fadeInTime, onFadeInStart, onFadedIn);
            yield return Fading(1f, 0f, fadeOutTime, null, onFadedOut);
        }

        IEnumerator Fading(float from, float to, float time, Action onStart, Action onComplete)
        {
            if (onStart != null)
            {
                onStart();
            }
            for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime)
            {
                SetAlpha(Mathf.Lerp(from, to, elapsed / time));
                yield return null;
            }
            SetAlpha(to);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        void SetAlpha(float alpha)
        {
            Image fadeImage = GetComponent<Image>();
            Color color = fadeImage.color;
            color.a = alpha;
            fadeImage.color = color;
        }
    }
}
