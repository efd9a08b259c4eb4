/*
 * Match camera singleton; only the first CameraManager to wake is stored in Instance, and later
 * ones are not.
 */
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Camera of a match.
    /// </summary>
    public class CameraManager : MonoBehaviour
    {
        public static CameraManager Instance;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }
    }
}
