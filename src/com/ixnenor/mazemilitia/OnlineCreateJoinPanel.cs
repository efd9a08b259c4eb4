using UnityEngine;
using UnityEngine.UI;

namespace com.ixnenor.mazemilitia
{
    public class OnlineCreateJoinPanel : MonoBehaviour
    {
        public Button createButton;
        public Text regionCode;

        public void EnableInUi()
        {
            gameObject.SetActive(true);
        }

        public void DisableInUi()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Quick play: joins a random room of the chosen mode, or creates a public one.
        /// </summary>
        public void OnQuickPlayButtonClicked()
        {
            GameManager.Instance.roomtype = RoomType.Public;
            NetworkManager.Instance.QuickPlay();
        }
    }
}
