using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// A gate of the maze shown behind the main menu.
    /// </summary>
    public class GateController : MonoBehaviour
    {
    }
}
