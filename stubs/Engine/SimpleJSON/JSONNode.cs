// Stand-in for SimpleJSON's JSONNode: the node base class (JSONArray in src overrides it); Parse goes through System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        private static Type arrayType;

        public virtual JSONNode this[int aIndex] { get { return null; } set { } }

        public virtual JSONNode this[string aKey] { get { return null; } set { } }

        public virtual string Value { get { return ""; } set { } }

        public virtual int Count => 0;

        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public void Add(JSONNode aItem) => Add("", aItem);

        public virtual JSONNode Remove(int aIndex) => null;

        public virtual JSONNode Remove(JSONNode aNode) => aNode;

        public virtual string ToString(string aPrefix) => ToString();

        public virtual void Serialize(BinaryWriter aWriter)
        {
        }

        /// <summary>
        /// AsInt and AsFloat parse and format with the invariant culture here; SimpleJSON uses the
        /// current culture, which differs where the decimal mark is a comma.
        /// </summary>
        public int AsInt
        {
            get { return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0; }
            set { SetValue(value.ToString(CultureInfo.InvariantCulture), false); }
        }

        public float AsFloat
        {
            get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f; }
            set { SetValue(value.ToString(CultureInfo.InvariantCulture), false); }
        }

        public bool AsBool
        {
            get { return bool.TryParse(Value, out bool v) ? v : !string.IsNullOrEmpty(Value); }
            set { SetValue(value ? "true" : "false", false); }
        }

        /// <summary>
        /// Stores a value given as text; numbers and bools are not quoted when written.
        /// </summary>
        internal virtual void SetValue(string aText, bool aQuoted)
        {
            Value = aText;
        }

        public static implicit operator JSONNode(string s) => new JSONData(s);

        /// <summary>
        /// No == operator is defined, so the JSONLazyCreator of a missing member compares unequal
        /// to null; SimpleJSON overloads == so that it equals null.
        /// </summary>
        public static implicit operator string(JSONNode d) => d == null ? null : d.Value;

        /// <summary>
        /// Parses JSON text into JSONClass/JSONArray/JSONData nodes; null for blank text, JsonException when malformed.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
                return null;
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (var doc = JsonDocument.Parse(aJSON, options))
                return Build(doc.RootElement);
        }

        private static JSONNode Build(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONClass();
                    foreach (var p in e.EnumerateObject())
                        obj.Add(p.Name, Build(p.Value));
                    return obj;
                case JsonValueKind.Array:
                    var arr = NewArray();
                    foreach (var item in e.EnumerateArray())
                        arr.Add(Build(item));
                    return arr;
                case JsonValueKind.String:
                    return new JSONData(e.GetString());
                default:
                    return new JSONData(e.GetRawText(), false);
            }
        }

        /// <summary>
        /// JSONArray lives in the game's assembly (src/SimpleJSON), so it is found by name (a test host may load that assembly twice).
        /// </summary>
        private static JSONNode NewArray()
        {
            if (arrayType == null)
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    if ((arrayType = asm.GetType("SimpleJSON.JSONArray")) != null && arrayType.IsSubclassOf(typeof(JSONNode)))
                        break;
            return (JSONNode)Activator.CreateInstance(arrayType);
        }

        internal static string Escape(string aText)
        {
            var sb = new StringBuilder();
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }
    }
}
