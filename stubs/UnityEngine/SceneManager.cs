// Stand-in for Unity's UnityEngine.SceneManagement (the engine cannot run here): scenes are
// builders the host registers by name.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// Loads a registered scene at the start of the next frame: the last scene's objects (but those
    /// kept with DontDestroyOnLoad) are destroyed, then the builder runs and the new objects wake up.
    /// </summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> waiting = new List<AsyncOperation>();
        static string active = "";
        static string pendingLoad;
        static bool pendingUnload;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        /// <summary>Stand-in only: the host's builder that creates the scene's objects.</summary>
        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        public static void LoadScene(string sceneName)
        {
            pendingLoad = sceneName;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            // Unloading the active scene is only flagged here and done at the start of the next
            // frame, even when it is the only scene, which leaves the active name empty; Unity
            // refuses to unload the last loaded scene. Any other name is ignored, yet it still
            // gets an operation that completes then.
            pendingUnload |= sceneName == active;
            return Wait();
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        internal static void LoadPending()
        {
            AsyncOperation[] operations = waiting.ToArray();
            waiting.Clear();
            if (pendingUnload)
            {
                pendingUnload = false;
                Unload();
            }
            string next = pendingLoad;
            pendingLoad = null;
            if (next != null && !builders.ContainsKey(next))
            {
                Debug.LogError("Scene '" + next + "' couldn't be loaded because it has not been registered");
            }
            else if (next != null)
            {
                Unload();
                active = next;
                Engine.building = true;
                Engine.Guard(builders[next], "scene " + next);
                Engine.building = false;
                foreach (Component c in Engine.components.ToArray())
                {
                    c.Sync();
                }
                Scene scene = GetActiveScene();
                foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
                {
                    Engine.Guard(() => handler(scene, LoadSceneMode.Single), "sceneLoaded");
                }
            }
            foreach (AsyncOperation operation in operations)
            {
                operation.isDone = true;
            }
        }

        internal static void Clear()
        {
            builders.Clear();
            waiting.Clear();
            active = "";
            pendingLoad = null;
            pendingUnload = false;
            sceneLoaded = null;
            sceneUnloaded = null;
        }

        static AsyncOperation Wait()
        {
            var operation = new AsyncOperation();
            waiting.Add(operation);
            return operation;
        }

        static void Unload()
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.transform.parentT is null && !go.kept)
                {
                    Object.DestroyNow(go);
                }
            }
            Scene old = GetActiveScene();
            active = "";
            foreach (UnityAction<Scene> handler in sceneUnloaded?.GetInvocationList() ?? new Delegate[0])
            {
                if (old.name != "")
                {
                    Engine.Guard(() => handler(old), "sceneUnloaded");
                }
            }
        }
    }
}
