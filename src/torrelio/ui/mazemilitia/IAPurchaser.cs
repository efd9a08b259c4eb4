using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// In-app purchases through the platform store.
    /// </summary>
    public class IAPurchaser : MonoBehaviour
    {
        public static IAPurchaser Instance;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Grants the pro-pack only when the store reports it paid.
        /// </summary>
        public void BuyPropack()
        {
            if (Store.Purchase("propack"))
            {
                MainMenuManager.Instance.OnPropackPurchased();
            }
            else
            {
                DebugHelper.Log("Propack purchase not completed");
            }
        }
    }
}
