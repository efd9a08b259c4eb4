/*
 * Sets the label of the join-clan panel's quick join button to the given text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.clans.UI
{
    public class JoinClanPanel : MonoBehaviour
    {
        [SerializeField] private Text quickJoinButtonText;

        public void SetQuickJoinButtonText(string text)
        {
            quickJoinButtonText.text = text;
        }
    }
}
