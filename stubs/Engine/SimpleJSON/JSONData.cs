// Stand-in for SimpleJSON's JSONData: a value node kept as text; numbers and bools are written unquoted.
namespace SimpleJSON
{
    public class JSONData : JSONNode
    {
        private string m_Data;
        private bool m_Quoted = true;

        public JSONData(string aData)
        {
            m_Data = aData ?? "";
        }

        internal JSONData(string aText, bool aQuoted)
        {
            SetValue(aText, aQuoted);
        }

        public override string Value
        {
            get { return m_Data; }
            set { SetValue(value ?? "", true); }
        }

        internal override void SetValue(string aText, bool aQuoted)
        {
            m_Data = aText;
            m_Quoted = aQuoted;
        }

        public override string ToString() => m_Quoted ? "\"" + Escape(m_Data) + "\"" : m_Data;
    }
}
