using UnityEngine;

namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// A panel that is only shown and hidden.
    /// </summary>
    public class UIPanel : MonoBehaviour
    {
    }
}
