// Stand-in for UnityEngine.UI.Slider: value clamped to 0..1; a change of value raises onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                // The range is fixed at 0..1 here, while Unity clamps to settable minValue and
                // maxValue.
                float next = Mathf.Clamp(value, 0f, 1f);
                if (next != m_Value)
                {
                    m_Value = next;
                    onValueChanged.Invoke(next);
                }
            }
        }

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        internal override string DumpInfo() => "value=" + Material.Num(m_Value);
    }
}
