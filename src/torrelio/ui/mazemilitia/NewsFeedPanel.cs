using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// News feed; each page is a child named after the method that opens it.
    /// </summary>
    public class NewsFeedPanel : MonoBehaviour
    {
        public void ThirdDayDailyBonus()
        {
            OpenPage("ThirdDayDailyBonus");
        }

        public void FifthDayDailyBonus()
        {
            OpenPage("FifthDayDailyBonus");
        }

        private void OpenPage(string pageName)
        {
            gameObject.SetActive(true);
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform page = transform.GetChild(i);
                page.gameObject.SetActive(page.name == pageName);
            }
        }
    }
}
