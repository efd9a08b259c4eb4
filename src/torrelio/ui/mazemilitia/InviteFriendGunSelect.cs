using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Gun select shown when playing with invited friends.
    /// </summary>
    public class InviteFriendGunSelect : MonoBehaviour
    {
    }
}
