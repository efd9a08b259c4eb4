// Stand-in for More Effective Coroutines' extension methods.
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public static class MECExtensionMethods
    {
        /// <summary>
        /// Ends the coroutine once the GameObject is destroyed or inactive.
        /// </summary>
        public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject)
        {
            while (gameObject != null && gameObject.activeInHierarchy && coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
        }
    }
}
