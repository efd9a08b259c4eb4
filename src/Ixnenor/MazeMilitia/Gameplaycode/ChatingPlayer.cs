/*
 * One selectable row in the chat player list: it shows a network player's nickname, and
 * OnToggleChanged makes its background highlight follow the toggle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class ChatingPlayer : MonoBehaviour
    {
        public Toggle playerToggle;
        public Text playerName;
        public PhotonPlayer photonPlayer;
        public Image bg;

        public void OnToggleChanged()
        {
            bg.enabled = playerToggle.isOn;
        }

        public void RefreshData()
        {
            playerName.text = photonPlayer.NickName;
            playerToggle.isOn = false;
        }
    }
}
