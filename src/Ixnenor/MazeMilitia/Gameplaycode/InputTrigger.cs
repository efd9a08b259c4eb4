using System;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// The player's input; remoterFire is raised by the detonate button.
    /// </summary>
    [Serializable]
    public class InputTrigger
    {
        public bool autoShoot;
        public Action remoterFire;
    }
}
