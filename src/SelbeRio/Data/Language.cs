using System.Collections.Generic;
using SimpleJSON;

namespace SelbeRio.Data
{
    /// <summary>
    /// The texts of one language, by key.
    /// </summary>
    public class Language
    {
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public Language(string json)
        {
            foreach (KeyValuePair<string, JSONNode> pair in (JSONClass)JSONNode.Parse(json))
            {
                texts[pair.Key] = pair.Value.Value;
            }
        }

        /// <summary>
        /// The text for key, or the key itself when the language has none.
        /// </summary>
        public string getText(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
