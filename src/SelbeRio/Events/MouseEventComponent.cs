using UnityEngine;

namespace SelbeRio.Events
{
    /// <summary>
    /// Non-generic base of the mouse components, so the processor can find any of them.
    /// </summary>
    public abstract class MouseEventComponent : MonoBehaviour
    {
        public bool hasDoubleClick;

        internal abstract void Raise(MouseEventType type);
    }
}
