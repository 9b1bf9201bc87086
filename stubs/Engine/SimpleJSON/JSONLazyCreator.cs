// Stand-in for SimpleJSON's JSONLazyCreator: stands for a missing member; assigning to it creates the member in its parent.
namespace SimpleJSON
{
    public class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode m_Node;
        private readonly string m_Key;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
        }

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        public override string Value
        {
            set { SetValue(value, true); }
        }

        internal override void SetValue(string aText, bool aQuoted)
        {
            var data = new JSONData(aText, aQuoted);
            if (m_Key == null)
                m_Node.Add(data);
            else
                m_Node.Add(m_Key, data);
        }
    }
}
