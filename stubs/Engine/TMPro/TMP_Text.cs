// Stand-in for TMPro.TMP_Text: text, font size, alignment and textInfo (links parsed from the text).
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        private string m_text = "";
        private TMP_TextInfo m_textInfo;

        public string text
        {
            get { return m_text; }
            set
            {
                m_text = value ?? "";
                m_textInfo = null;
            }
        }

        public float fontSize { get; set; } = 36f;

        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;

        public TMP_TextInfo textInfo => m_textInfo ??= new TMP_TextInfo(this);

        internal override string DumpInfo() => "\"" + m_text + "\"";
    }
}
