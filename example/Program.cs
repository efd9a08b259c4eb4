// Starts the game in the host: boots to the main menu, then runs the steps given as arguments.
using System;
using System.IO;

internal static class Program
{
    /// <summary>
    /// Saves and PlayerPrefs go to MAZE_DATA (default ./maze-data); MAZE_REMOTE_CONFIG names the
    /// remote config JSON file, MAZE_FRIENDS the Facebook friends JSON file, MAZE_CLOUD the cloud
    /// folder (default "cloud" beside the saves).
    /// </summary>
    public static void Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("MAZE_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "maze-data");
        Amazon.AwsCloud.Folder = Environment.GetEnvironmentVariable("MAZE_CLOUD");
        Host.Boot(Path.GetFullPath(data), Environment.GetEnvironmentVariable("MAZE_REMOTE_CONFIG"), Console.Write, Environment.GetEnvironmentVariable("MAZE_FRIENDS"));
        foreach (string step in args)
        {
            Host.Step(step);
            Console.Write(Host.Screen(step));
        }
        // The steps are done and the game's window closes: the engine sends OnApplicationQuit.
        UnityEngine.Engine.Broadcast("OnApplicationQuit");
    }
}
