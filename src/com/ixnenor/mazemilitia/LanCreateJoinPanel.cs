using UnityEngine;

namespace com.ixnenor.mazemilitia
{
    public class LanCreateJoinPanel : MonoBehaviour
    {
        public void EnableInUi()
        {
            gameObject.SetActive(true);
        }
    }
}
