// Stand-in for Unity's UnityEngine.Resources and ScriptableObject (the engine cannot run here):
// the game's art is not here, so loads give placeholders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Sprites, textures and audio clips load as blank placeholders named after their path (one per path);
    /// a ScriptableObject type loads as a new empty instance; a prefab the host added loads as
    /// itself; anything else is missing (null).
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject created = ScriptableObject.CreateInstance(type);
                created.name = path;
                return (T)(Object)created;
            }
            string key = type.Name + ":" + path;
            if (type != typeof(Sprite) && type != typeof(Texture) && type != typeof(Texture2D) && type != typeof(AudioClip))
            {
                return loaded.TryGetValue(key, out Object added) ? (T)added : null;
            }
            if (!loaded.TryGetValue(key, out Object asset))
            {
                loaded[key] = asset = type == typeof(Sprite) ? new Sprite() : type == typeof(AudioClip) ? new AudioClip() : (Object)new Texture2D();
                asset.name = path;
            }
            return (T)asset;
        }

        /// <summary>Stand-in only: the host puts a prefab of its scene data at that path.</summary>
        public static void Add(string path, Object asset)
        {
            loaded[asset.GetType().Name + ":" + path] = asset;
        }

        /// <summary>Nothing tells which placeholders are still referenced, so all stay loaded.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }

        /// <summary>Forgets the asset; the next Load of its path gives a new one.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string key in loaded.Where(pair => ReferenceEquals(pair.Value, assetToUnload)).Select(pair => pair.Key).ToArray())
            {
                loaded.Remove(key);
            }
        }

        internal static void Clear()
        {
            loaded.Clear();
        }
    }

    /// <summary>A data asset; created instances get Awake and OnEnable like Unity's.</summary>
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var created = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Send(created, "Awake");
            Engine.Send(created, "OnEnable");
            return created;
        }
    }
}
