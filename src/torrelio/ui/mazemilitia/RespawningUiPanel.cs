using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Panel shown while the player waits to respawn.
    /// </summary>
    public class RespawningUiPanel : MonoBehaviour
    {
        public void DisableInUi()
        {
            gameObject.SetActive(false);
        }
    }
}
