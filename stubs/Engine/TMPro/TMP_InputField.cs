// Stand-in for TMPro.TMP_InputField: editable text (character limit) raising onValueChanged on change.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_CharacterLimit;
        private UnityEvent<string> m_OnValueChanged = new UnityEvent<string>();

        public string text
        {
            get { return m_Text; }
            set
            {
                string next = value ?? "";
                if (m_CharacterLimit > 0 && next.Length > m_CharacterLimit)
                {
                    next = next.Substring(0, m_CharacterLimit);
                }
                if (next == m_Text)
                {
                    return;
                }
                m_Text = next;
                m_OnValueChanged.Invoke(next);
            }
        }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = value;
                text = m_Text;
            }
        }

        public UnityEvent<string> onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        internal override string DumpInfo()
        {
            return "\"" + m_Text + "\"";
        }
    }
}
