// Stand-in for SimpleJSON's JSONData: a value node kept as text; numbers and bools are written unquoted.
using System.IO;

namespace SimpleJSON
{
    public class JSONData : JSONNode
    {
        private string m_Data;
        private JSONBinaryTag m_Tag = JSONBinaryTag.Value;

        public JSONData(string aData)
        {
            m_Data = aData ?? "";
        }

        public JSONData(float aData)
        {
            AsFloat = aData;
        }

        public JSONData(double aData)
        {
            AsDouble = aData;
        }

        public JSONData(bool aData)
        {
            AsBool = aData;
        }

        public JSONData(int aData)
        {
            AsInt = aData;
        }

        internal JSONData(string aText, JSONBinaryTag aTag)
        {
            m_Data = aText;
            m_Tag = aTag;
        }

        public override string Value
        {
            get { return m_Data; }
            set
            {
                m_Data = value ?? "";
                m_Tag = JSONBinaryTag.Value;
            }
        }

        internal override void SetValue(string aText, JSONBinaryTag aTag)
        {
            m_Data = aText;
            m_Tag = aTag;
        }

        public override string ToString()
        {
            return m_Tag == JSONBinaryTag.Value ? "\"" + Escape(m_Data) + "\"" : m_Data;
        }

        public override string ToString(string aPrefix)
        {
            return ToString();
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)m_Tag);
            switch (m_Tag)
            {
                case JSONBinaryTag.IntValue: aWriter.Write(AsInt); break;
                case JSONBinaryTag.DoubleValue: aWriter.Write(AsDouble); break;
                case JSONBinaryTag.FloatValue: aWriter.Write(AsFloat); break;
                case JSONBinaryTag.BoolValue: aWriter.Write(AsBool); break;
                default: aWriter.Write(m_Data); break;
            }
        }
    }
}
