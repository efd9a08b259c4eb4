// Stand-in for Unity's coroutine types: YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// AsyncOperation and Coroutine (the engine cannot run here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A scene load or unload; a coroutine yielding it resumes once it is done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// A running routine: a stack of enumerators (a yielded IEnumerator runs nested) and what the
    /// top one waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string method;
        internal bool done;
        internal bool endOfFrame;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int yieldFrame;
        double resumeAt;
        object waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string method)
        {
            this.owner = owner;
            this.root = root;
            this.method = method;
            stack.Push(root);
        }

        /// <summary>Waited a frame, its seconds passed and what it yielded is done.</summary>
        internal bool Ready =>
            !endOfFrame && yieldFrame < Engine.frame && Engine.now + 1e-5 >= resumeAt &&
            !(waitFor is Coroutine c && !c.done) && !(waitFor is AsyncOperation op && !op.isDone);

        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e, owner.GetType().Name + " coroutine");
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                yieldFrame = Engine.frame;
                resumeAt = top.Current is WaitForSeconds wait ? Engine.now + wait.seconds : 0;
                endOfFrame = top.Current is WaitForEndOfFrame;
                waitFor = top.Current;
                return;
            }
        }
    }
}
