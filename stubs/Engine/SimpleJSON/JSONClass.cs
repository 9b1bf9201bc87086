// Stand-in for SimpleJSON's JSONClass: an object node; missing keys give a JSONLazyCreator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        private readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                return m_Dict.TryGetValue(aKey, out node) ? node : new JSONLazyCreator(this, aKey);
            }
            set { m_Dict[aKey] = value; }
        }

        public override JSONNode this[int aIndex]
        {
            get { return aIndex < 0 || aIndex >= m_Dict.Count ? null : m_Dict.ElementAt(aIndex).Value; }
            set
            {
                if (aIndex >= 0 && aIndex < m_Dict.Count)
                    m_Dict[m_Dict.ElementAt(aIndex).Key] = value;
            }
        }

        public override int Count
        {
            get { return m_Dict.Count; }
        }

        public IEnumerable<string> Keys
        {
            get { return m_Dict.Keys; }
        }

        public override IEnumerable<JSONNode> Childs
        {
            get { return m_Dict.Values; }
        }

        /// <summary>
        /// Adds or replaces the member; an empty key gets a generated unique key.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            m_Dict[string.IsNullOrEmpty(aKey) ? Guid.NewGuid().ToString() : aKey] = aItem;
        }

        public override JSONNode Remove(string aKey)
        {
            JSONNode node;
            if (!m_Dict.TryGetValue(aKey, out node))
                return null;
            m_Dict.Remove(aKey);
            return node;
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_Dict.Count)
                return null;
            var item = m_Dict.ElementAt(aIndex);
            m_Dict.Remove(item.Key);
            return item.Value;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            foreach (var item in m_Dict)
                if (ReferenceEquals(item.Value, aNode))
                {
                    m_Dict.Remove(item.Key);
                    return aNode;
                }
            return null;
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            return m_Dict.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return "{" + string.Join(", ", m_Dict.Select(p => "\"" + Escape(p.Key) + "\":" + p.Value.ToString())) + "}";
        }

        public override string ToString(string aPrefix)
        {
            var sb = new StringBuilder("{");
            foreach (var p in m_Dict)
            {
                if (sb.Length > 1)
                    sb.Append(", ");
                sb.Append("\n").Append(aPrefix).Append("   \"").Append(Escape(p.Key)).Append("\" : ");
                sb.Append(p.Value.ToString(aPrefix + "   "));
            }
            return sb.Append("\n").Append(aPrefix).Append("}").ToString();
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(m_Dict.Count);
            foreach (var p in m_Dict)
            {
                aWriter.Write(p.Key);
                p.Value.Serialize(aWriter);
            }
        }
    }
}
