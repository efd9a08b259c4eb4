// Stand-in for More Effective Coroutines' Timing (driven by the engine stand-in's frames).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public static class Timing
    {
        private class Running
        {
            public int id;
            public IEnumerator<float> routine;
            public float resumeAt;
            public int steppedFrame;
        }

        private static readonly List<Running> running = new List<Running>();
        private static int lastId;

        static Timing()
        {
            Engine.Tick += Update;
            Engine.Resetting += running.Clear;
        }

        /// <summary>
        /// The clock that yielded values are compared with.
        /// </summary>
        public static float LocalTime
        {
            get { return Time.time; }
        }

        /// <summary>
        /// Yielded to resume on the next frame.
        /// </summary>
        public static float WaitForOneFrame
        {
            get { return 0f; }
        }

        public static float WaitForSeconds(float waitTime)
        {
            return LocalTime + waitTime;
        }

        /// <summary>
        /// Runs the first step at once; each yielded value is the LocalTime to resume at, never
        /// earlier than the next frame.
        /// </summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            Running r = new Running { id = ++lastId, routine = coroutine };
            running.Add(r);
            Step(r);
            return new CoroutineHandle(r.id);
        }

        public static int KillCoroutines(CoroutineHandle handle)
        {
            return running.RemoveAll(r => r.id == handle.id);
        }

        private static void Update()
        {
            foreach (Running r in running.ToArray())
            {
                if (r.steppedFrame < Time.frameCount && LocalTime + 0.0001f >= r.resumeAt && running.Contains(r))
                {
                    Step(r);
                }
            }
        }

        /// <summary>
        /// An exception ends the coroutine and is recorded, as Unity logs it.
        /// </summary>
        private static void Step(Running r)
        {
            r.steppedFrame = Time.frameCount;
            try
            {
                if (r.routine.MoveNext())
                {
                    r.resumeAt = r.routine.Current;
                    return;
                }
            }
            catch (Exception e)
            {
                Engine.Record("Error: " + e);
            }
            running.Remove(r);
        }
    }
}
