// Stand-in for SimpleJSON's JSONClass: an object node; missing keys give a JSONLazyCreator.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SimpleJSON
{
    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        private readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get { return m_Dict.TryGetValue(aKey, out JSONNode node) ? node : new JSONLazyCreator(this, aKey); }
            set { m_Dict[aKey] = value; }
        }

        /// <summary>
        /// A keyless Add stores under "" and replaces the earlier keyless item; SimpleJSON gives
        /// each one a new unique key.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem) => m_Dict[aKey] = aItem;

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() => m_Dict.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => "{" + string.Join(", ", m_Dict.Select(p => "\"" + Escape(p.Key) + "\":" + p.Value.ToString())) + "}";
    }
}
