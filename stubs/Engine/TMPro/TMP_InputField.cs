// Stand-in for TMPro.TMP_InputField: editable text raising onValueChanged on change.
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set
            {
                string next = value ?? "";
                if (next != m_Text)
                {
                    m_Text = next;
                    onValueChanged.Invoke(next);
                }
            }
        }

        public UnityEvent<string> onValueChanged { get; } = new UnityEvent<string>();

        internal override string DumpInfo() => "\"" + m_Text + "\"";
    }
}
