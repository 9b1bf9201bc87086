// Stand-in for TMPro.TMP_Text: text, colour, font size, alignment and textInfo (links parsed from the text).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private float m_fontSize = 36f;
        [SerializeField] private TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        private TMP_TextInfo m_textInfo;

        public virtual string text
        {
            get { return m_text; }
            set
            {
                m_text = value ?? "";
                m_textInfo = null;
            }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public TextAlignmentOptions alignment
        {
            get { return m_textAlignment; }
            set { m_textAlignment = value; }
        }

        public TMP_TextInfo textInfo
        {
            get
            {
                if (m_textInfo == null)
                {
                    m_textInfo = new TMP_TextInfo(this);
                }
                return m_textInfo;
            }
        }

        internal override string DumpInfo()
        {
            return "\"" + m_text + "\"";
        }
    }
}
