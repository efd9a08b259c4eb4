using System;
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Plays the game's sound effects by clip name (clips under the Resources folder "Audio") and
    /// pauses all audio while an ad plays.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance;

        public AudioSource sfxSource;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Plays the clip after the delay and then calls onComplete; nothing is heard while the
        /// audio is paused.
        /// </summary>
        public void PlaySFX(string clipName, Action onComplete = null, float delay = 0f)
        {
            this.InvokeAction(() =>
            {
                sfxSource.PlayOneShot(Resources.Load<AudioClip>("Audio/" + clipName));
                if (onComplete != null)
                {
                    onComplete();
                }
            }, delay);
        }

        public void PauseAllAudio(bool pause)
        {
            AudioListener.pause = pause;
        }
    }
}
