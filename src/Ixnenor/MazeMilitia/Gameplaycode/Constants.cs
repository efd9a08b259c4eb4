using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Shared vectors, so callers do not build new ones each time.
    /// </summary>
    public static class Constants
    {
        public static readonly Vector3 vector3One = Vector3.one;
        public static readonly Vector3 vector3Zero = Vector3.zero;
        public static readonly Vector3 vector3Down = Vector3.down;
    }
}
