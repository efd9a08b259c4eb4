using UnityEngine;

/// <summary>
/// The game's logging, written to the Unity console.
/// </summary>
public static class DebugHelper
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// The tag names the part that logs, e.g. "[DeadInformationPanel] Adding Death Entry".
    /// </summary>
    public static void Log(object message, string tag)
    {
        Debug.Log("[" + tag + "] " + message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
