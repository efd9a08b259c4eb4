// Stand-in for Unity's engine loop (the player loop that calls scripts; the engine cannot run here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Plays the engine's part: the live objects, the frame loop, the messages it calls by reflection
    /// and the lines stand-ins record for the host's screen.
    /// </summary>
    public static class Engine
    {
        public static float FrameSeconds = 0.02f;
        public static readonly List<string> Recorded = new List<string>();

        /// <summary>Raised once per frame, after the coroutines resume; frame-driven stand-ins hook it.</summary>
        public static event Action Tick;

        /// <summary>Raised by Reset so stand-ins clear their static state.</summary>
        public static event Action Resetting;

        internal static double now;
        internal static int frame;
        internal static bool building;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>
        /// One frame: pending scene load, time, Start, Update, coroutines, Tick, LateUpdate,
        /// OnGUI, end-of-frame coroutines, then the deferred Destroys.
        /// </summary>
        public static void Frame()
        {
            SceneManager.LoadPending();
            now += FrameSeconds;
            frame++;
            foreach (Component c in components.ToArray())
            {
                if (c.live && !c.started)
                {
                    c.started = true;
                    if (Send(c, "Start") is IEnumerator routine)
                    {
                        ((MonoBehaviour)c).StartCoroutine(routine);
                    }
                }
            }
            SendToLive("Update", true);
            Resume(false);
            foreach (Action tick in Tick?.GetInvocationList() ?? new Delegate[0])
            {
                Guard(tick, "Tick");
            }
            SendToLive("LateUpdate", true);
            SendToLive("OnGUI", true);
            Resume(true);
            while (doomed.Count > 0)
            {
                Object[] dying = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in dying)
                {
                    Object.DestroyNow(o);
                }
            }
        }

        /// <summary>Runs frames until that much simulated time has passed.</summary>
        public static void Run(float seconds)
        {
            double end = now + seconds - 1e-5;
            while (now < end)
            {
                Frame();
            }
        }

        /// <summary>
        /// Drops every object without messages, the scenes, pending loads, coroutines and recorded lines;
        /// time goes back to 0. Tick subscribers stay.
        /// </summary>
        public static void Reset()
        {
            foreach (Object o in objects.Cast<Object>().Concat(components))
            {
                o.destroyed = true;
            }
            coroutines.ForEach(c => c.done = true);
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            doomed.Clear();
            Recorded.Clear();
            now = 0;
            frame = 0;
            building = false;
            SceneManager.Clear();
            PlayerPrefs.Clear();
            Resources.Clear();
            GUILayout.Clear();
            Application.Clear();
            Resetting?.Invoke();
        }

        public static void Record(string line)
        {
            lock (Recorded)
            {
                Recorded.Add(line);
            }
        }

        /// <summary>Live components of type T in creation order (only active ones unless asked).</summary>
        public static List<T> FindAll<T>(bool includeInactive) where T : Component
        {
            return components.OfType<T>().Where(c => includeInactive || c.gameObject.activeInHierarchy).ToList();
        }

        /// <summary>Calls a message (e.g. OnApplicationPause with its bool) on every enabled, active behaviour.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            SendToLive(message, false, args);
        }

        static void SendToLive(string message, bool startedOnly, params object[] args)
        {
            foreach (Component c in components.ToArray())
            {
                if (c.live && (c.started || !startedOnly))
                {
                    Send(c, message, args);
                }
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                }
                if (!co.done && (endOfFrame ? co.endOfFrame : co.Ready))
                {
                    co.endOfFrame = false;
                    co.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>The most derived instance method of that name and arity, public or private.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int arity)
        {
            if (!methods.TryGetValue((type, name, arity), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arity);
                }
                methods[(type, name, arity)] = found;
            }
            return found;
        }

        /// <summary>Calls a message if the target has it; an exception is reported, not thrown.</summary>
        internal static object Send(object target, string message, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), message, args.Length);
            try
            {
                return method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, target.GetType().Name + "." + message);
                return null;
            }
        }

        internal static void Guard(Action action, string where)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e, where);
            }
        }

        internal static void Report(Exception e, string where)
        {
            Console.Error.WriteLine("Exception in " + where + ": " + e);
            Record("Exception: " + e.GetType().FullName + ": " + e.Message + " (in " + where + ")");
        }
    }

    /// <summary>Simulated time: each frame lasts Engine.FrameSeconds.</summary>
    public static class Time
    {
        public static float deltaTime => Engine.FrameSeconds;
        public static float time => (float)Engine.now;
        public static int frameCount => Engine.frame;
    }
}
