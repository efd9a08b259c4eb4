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
        /// Runs the action after delay seconds in a coroutine of mono (it stops with mono's
        /// object). An inactive object cannot run coroutines, so then the MEC timer waits.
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
