using System;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// First-day bonus panel; the daily bonus sets what its OK button grants.
    /// </summary>
    public class FirstDayBonus : MonoBehaviour
    {
        public Action okButtonClick;

        /// <summary>
        /// OK button: grants the bonus and closes the panel.
        /// </summary>
        public void OnOkButtonClicked()
        {
            if (okButtonClick != null)
            {
                okButtonClick();
            }
            gameObject.SetActive(false);
        }
    }
}
