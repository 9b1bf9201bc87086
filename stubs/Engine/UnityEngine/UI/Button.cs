// Stand-in for UnityEngine.UI.Button: onClick, raised by Engine.Click while interactable.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        private UnityEvent m_OnClick = new UnityEvent();

        public UnityEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        internal override string DumpInfo()
        {
            return "interactable=" + (interactable ? "true" : "false");
        }
    }
}
