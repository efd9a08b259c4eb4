// Stand-in for Unity's UnityEngine.MonoBehaviour (the engine cannot run here).
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// A script: the engine calls its messages by name; it runs coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now; it then resumes from the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Begin(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Begin(Engine.Send(this, methodName) as IEnumerator, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Stop(c => c.root == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Stop(c => c.method == methodName);
        }

        public void StopAllCoroutines()
        {
            Stop(c => true);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in Engine.coroutines)
            {
                if (ReferenceEquals(c.owner, this) && match(c))
                {
                    c.done = true;
                }
            }
        }
    }
}
