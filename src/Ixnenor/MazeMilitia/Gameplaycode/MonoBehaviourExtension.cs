using System;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public static class MonoBehaviourExtension
    {
        /// <summary>
        /// Runs the action after delay seconds, in a coroutine of the given behaviour, so it stops
        /// when that behaviour's object is disabled or destroyed. A behaviour whose object is
        /// already inactive cannot run coroutines (NoInternetPopup hides itself first), so its
        /// action waits on the MEC timer instead.
        /// </summary>
        public static void InvokeAction(this MonoBehaviour mono, Action action, float delay)
        {
            if (mono.gameObject.activeInHierarchy)
            {
                mono.StartCoroutine(InvokeAfterDelay(action, delay));
            }
            else
            {
                Timing.RunCoroutine(InvokeAfterTimerDelay(action, delay));
            }
        }

        static IEnumerator InvokeAfterDelay(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        static IEnumerator<float> InvokeAfterTimerDelay(Action action, float delay)
        {
            yield return Timing.WaitForSeconds(delay);
            action();
        }
    }
}
