// Stand-in for UnityEngine.Coroutine: a running coroutine and the scheduler that steps all of them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private int resumeFrame;
        private float resumeTime;
        private bool endOfFrame;
        private AsyncOperation operation;
        private bool done;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (Object.IsNull(owner) || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            running.Add(co);
            co.Advance();
            return co;
        }

        internal void Finish()
        {
            done = true;
            stack.Clear();
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running)
            {
                if (co.owner == (object)owner)
                {
                    co.Finish();
                }
            }
        }

        internal static void StopFor(GameObject go)
        {
            foreach (Coroutine co in running)
            {
                if (co.owner.owner == go)
                {
                    co.Finish();
                }
            }
        }

        private bool Ready => !endOfFrame && Time.frameCount >= resumeFrame && Time.time + 1e-4f >= resumeTime
            && (operation == null || operation.isDone);

        private void Advance()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                resumeFrame = Time.frameCount + 1;
                resumeTime = 0f;
                operation = null;
                // A yielded value not matched below, such as the Coroutine that StartCoroutine
                // returns, only resumes on the next frame here, whereas Unity waits for a yielded
                // Coroutine to finish.
                switch (y)
                {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        resumeTime = Time.time + wait.seconds;
                        break;
                    case WaitForEndOfFrame _:
                        endOfFrame = true;
                        break;
                    case AsyncOperation op:
                        operation = op;
                        break;
                }
                return;
            }
            Finish();
        }

        internal static void RunAll(bool atEndOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || Object.IsNull(co.owner))
                {
                    co.Finish();
                }
                else if (atEndOfFrame ? co.endOfFrame : co.Ready)
                {
                    co.endOfFrame = false;
                    co.Advance();
                }
            }
            running.RemoveAll(co => co.done);
        }
    }
}
