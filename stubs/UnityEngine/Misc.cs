// Stand-in for Unity's smaller engine classes: Debug, Screen, SystemInfo, QualitySettings, Random,
// Camera, renderers and art assets, GUILayout and Handheld (the engine cannot run here).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>Log lines go to Engine.Recorded.</summary>
    public static class Debug
    {
        public static void Log(object message) => Engine.Record("Log: " + message);

        public static void LogError(object message) => Engine.Record("Error: " + message);
    }

    public static class Screen
    {
        public static int width => 1280;

        public static int height => 720;
    }

    public static class SystemInfo
    {
        /// <summary>Stable per machine: a hash of its name.</summary>
        public static string deviceUniqueIdentifier => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Random
    {
        static readonly System.Random numbers = new System.Random();

        /// <summary>An int from min up to but not including max.</summary>
        public static int Range(int min, int max) => min < max ? numbers.Next(min, max) : min;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
    }

    public class Renderer : Component
    {
        Material ownMaterial;

        /// <summary>Its own material, made on first use.</summary>
        public Material material
        {
            get { return ownMaterial ??= new Material(); }
            set { ownMaterial = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    /// <summary>A placeholder sprite: one unit square.</summary>
    public class Sprite : Object
    {
        public Bounds bounds => new Bounds(new Vector3(1f, 1f, 0f));
    }

    public sealed class GUILayoutOption
    {
    }

    /// <summary>Button returns true once for a label the host has clicked.</summary>
    public static class GUILayout
    {
        static readonly HashSet<string> clicked = new HashSet<string>();

        /// <summary>Stand-in only: the host's click on the button with that label.</summary>
        public static void Click(string text) => clicked.Add(text);

        public static bool Button(string text, params GUILayoutOption[] options) => clicked.Remove(text);

        public static GUILayoutOption Width(float width) => new GUILayoutOption();

        public static GUILayoutOption Height(float height) => new GUILayoutOption();

        internal static void Clear() => clicked.Clear();
    }

    public enum FullScreenMovieControlMode
    {
        Hidden
    }

    public static class Handheld
    {
        /// <summary>Records the movie it would play.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Engine.Record("Movie " + path + " (" + controlMode + " controls)");
            return true;
        }
    }
}
