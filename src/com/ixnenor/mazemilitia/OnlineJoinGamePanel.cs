/*
 * Join-game panel of the online menu, holding only a region Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.ixnenor.mazemilitia
{
    public class OnlineJoinGamePanel : MonoBehaviour
    {
        public Text regionText;
    }
}
