using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Loading screen showing the art of the chosen loading set. Each time it is shown it loads for
    /// a fixed time and then raises loadingCompleted once.
    /// </summary>
    public class LoadingPanel : MonoBehaviour
    {
        const float LoadingTime = 2f;

        /// <summary>
        /// Loading set whose art is shown, e.g. 3 shows "LoadingScreen/3".
        /// </summary>
        public int loadingSetNo;

        /// <summary>
        /// Raised when the loading time is over, then cleared, so it runs for one loading only.
        /// </summary>
        public Action loadingCompleted;

        void OnEnable()
        {
            GetComponent<Image>().sprite = Resources.Load<Sprite>("LoadingScreen/" + loadingSetNo);
            StartCoroutine(Loading());
        }

        IEnumerator Loading()
        {
            yield return new WaitForSeconds(LoadingTime);
            Action completed = loadingCompleted;
            loadingCompleted = null;
            if (completed != null)
            {
                completed();
            }
        }
    }
}
