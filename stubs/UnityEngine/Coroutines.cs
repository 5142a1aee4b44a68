// Stand-in for Unity's coroutine scheduler and its yield instructions.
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

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime = -1f;
        internal bool atEndOfFrame;
        internal Func<bool> waitUntil;
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        /// <summary>
        /// Runs the routine at once up to its first yield, as Unity does. An inactive object can't
        /// start one.
        /// </summary>
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            // A null routine makes this return null with no log or exception, while Unity's
            // StartCoroutine throws a NullReferenceException for a null routine.
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.owner == (object)owner && match(c))
                {
                    Finish(c);
                }
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        /// <summary>
        /// Resumes the routines whose wait is over; the end-of-frame pass takes only those waiting
        /// for the end of the frame.
        /// </summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || c.atEndOfFrame != endOfFrame || !Ready(c))
                {
                    continue;
                }
                Advance(c);
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.atEndOfFrame)
            {
                return c.resumeFrame <= Time.frameCount;
            }
            if (Time.frameCount < c.resumeFrame)
            {
                return false;
            }
            if (c.waitUntil != null)
            {
                return c.waitUntil();
            }
            return c.resumeTime < 0f || Time.time >= c.resumeTime;
        }

        static void Advance(Coroutine c)
        {
            c.waitUntil = null;
            c.resumeTime = -1f;
            c.atEndOfFrame = false;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Finish(c);
                    }
                    continue;
                }
                if (Wait(c, top.Current))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Sets what the routine waits for; false means go on at once with a nested routine.
        /// </summary>
        static bool Wait(Coroutine c, object current)
        {
            c.resumeFrame = Time.frameCount + 1;
            if (current is WaitForSeconds)
            {
                c.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                c.atEndOfFrame = true;
                c.resumeFrame = EngineLoop.inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
            }
            else if (current is Coroutine)
            {
                Coroutine other = (Coroutine)current;
                c.waitUntil = () => other.done;
            }
            else if (current is AsyncOperation)
            {
                AsyncOperation operation = (AsyncOperation)current;
                c.waitUntil = () => operation.isDone;
            }
            else if (current is CustomYieldInstruction)
            {
                CustomYieldInstruction instruction = (CustomYieldInstruction)current;
                c.waitUntil = () => !instruction.keepWaiting;
            }
            else if (current is IEnumerator)
            {
                c.stack.Push((IEnumerator)current);
                return false;
            }
            return true;
        }
    }
}
