using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// In-app purchase panel; hidden when a purchase completes.
    /// </summary>
    public class InAppPurchaseUI : MonoBehaviour
    {
    }
}
