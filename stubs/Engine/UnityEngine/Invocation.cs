// Stand-in for MonoBehaviour.Invoke/InvokeRepeating scheduling (engine-internal).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Invocation
    {
        internal static readonly List<Invocation> pending = new List<Invocation>();

        private MonoBehaviour owner;
        private MethodInfo method;
        private float due;
        private float repeat;
        private int frame;
        private bool cancelled;

        internal static void Add(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            MethodInfo method = Messages.Find(owner.GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            pending.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeatRate, frame = Time.frameCount });
        }

        internal static void Cancel(MonoBehaviour owner)
        {
            foreach (Invocation inv in pending)
            {
                if (inv.owner == (object)owner)
                {
                    inv.cancelled = true;
                }
            }
        }

        internal static void RunAll()
        {
            foreach (Invocation inv in pending.ToArray())
            {
                if (Object.IsNull(inv.owner))
                {
                    inv.cancelled = true;
                }
                if (inv.cancelled || Time.frameCount <= inv.frame || Time.time + 1e-4f < inv.due)
                {
                    continue;
                }
                if (inv.repeat > 0f)
                {
                    inv.due += inv.repeat;
                }
                else
                {
                    inv.cancelled = true;
                }
                Messages.Call(inv.owner, inv.method, null);
            }
            pending.RemoveAll(inv => inv.cancelled);
        }
    }
}
