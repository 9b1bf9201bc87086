// Stand-in for Unity's main-thread SynchronizationContext: async continuations run in the frame loop (engine-internal).
using System.Collections.Concurrent;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Send runs at once on any thread; Unity's hands off-thread calls to the main thread and
    /// waits.
    /// </summary>
    internal sealed class EngineSynchronizationContext : SynchronizationContext
    {
        private readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state)
        {
            Engine.LastAsyncActivity = System.Environment.TickCount64;
            queue.Enqueue((d, state));
        }

        internal void Drain()
        {
            for (int n = queue.Count; n > 0 && queue.TryDequeue(out var item); n--)
            {
                try
                {
                    item.callback(item.state);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal void Clear() => queue.Clear();
    }
}
