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

        private void Set(JSONNode aVal)
        {
            if (m_Key == null)
                m_Node.Add(aVal);
            else
                m_Node.Add(m_Key, aVal);
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set { Add(value); }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { Add(aKey, value); }
        }

        public override void Add(JSONNode aItem)
        {
            var array = NewArray();
            array.Add(aItem);
            Set(array);
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            var obj = new JSONClass();
            obj.Add(aKey, aItem);
            Set(obj);
        }

        public override string Value
        {
            get { return ""; }
            set { Set(new JSONData(value)); }
        }

        internal override void SetValue(string aText, JSONBinaryTag aTag)
        {
            Set(new JSONData(aText, aTag));
        }

        public override bool Equals(object obj)
        {
            return obj == null || ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return "";
        }

        public override string ToString(string aPrefix)
        {
            return "";
        }
    }
}
