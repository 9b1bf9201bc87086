// Stand-in for UnityEngine.UI.Slider: clamped value; a change of value raises onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        private UnityEvent<float> m_OnValueChanged = new UnityEvent<float>();

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        public UnityEvent<float> onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        private void Set(float input)
        {
            float next = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (next == m_Value)
            {
                return;
            }
            m_Value = next;
            m_OnValueChanged.Invoke(next);
        }

        internal override string DumpInfo()
        {
            return "value=" + Material.Num(m_Value);
        }
    }
}
