// Stand-in for the Firebase Unity SDK's task extensions: continuations run on the engine's frame thread.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        /// <summary>
        /// Runs the continuation in the first frame after the task has completed, on the thread
        /// that runs the frames.
        /// </summary>
        public static void ContinueWithOnMainThread(this Task task, Action<Task> continuation)
        {
            Action tick = null;
            tick = () =>
            {
                if (task.IsCompleted)
                {
                    Engine.Tick -= tick;
                    continuation(task);
                }
            };
            Engine.Tick += tick;
        }
    }
}
