// Stand-in for UnityEngine.UI.Button: onClick, raised by Engine.Click while interactable.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();

        internal override string DumpInfo() => "interactable=" + (interactable ? "true" : "false");
    }
}
