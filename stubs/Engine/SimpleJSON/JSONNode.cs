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

        public virtual int Count { get { return 0; } }

        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public virtual void Add(JSONNode aItem)
        {
            Add("", aItem);
        }

        public virtual JSONNode Remove(string aKey)
        {
            return null;
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        public virtual JSONNode Remove(JSONNode aNode)
        {
            return aNode;
        }

        public override string ToString()
        {
            return "JSONNode";
        }

        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }

        public virtual void Serialize(BinaryWriter aWriter)
        {
        }

        public virtual int AsInt
        {
            get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
            set { SetValue(value.ToString(CultureInfo.InvariantCulture), JSONBinaryTag.IntValue); }
        }

        public virtual float AsFloat
        {
            get { float v; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; }
            set { SetValue(value.ToString(CultureInfo.InvariantCulture), JSONBinaryTag.FloatValue); }
        }

        public virtual double AsDouble
        {
            get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0; }
            set { SetValue(value.ToString(CultureInfo.InvariantCulture), JSONBinaryTag.DoubleValue); }
        }

        public virtual bool AsBool
        {
            get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); }
            set { SetValue(value ? "true" : "false", JSONBinaryTag.BoolValue); }
        }

        /// <summary>
        /// Stores a value given as text; the tag says whether it was a number or bool (written unquoted).
        /// </summary>
        internal virtual void SetValue(string aText, JSONBinaryTag aTag)
        {
            Value = aText;
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s);
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        /// <summary>
        /// Reference equality, except that a lazy creator (a missing member) equals null.
        /// </summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null && a is JSONLazyCreator)
                return true;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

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
                case JsonValueKind.Number:
                    int i;
                    return new JSONData(e.GetRawText(), e.TryGetInt32(out i) ? JSONBinaryTag.IntValue : JSONBinaryTag.DoubleValue);
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return new JSONData(e.GetBoolean());
                default:
                    return new JSONData("null");
            }
        }

        /// <summary>
        /// JSONArray lives in the game's assembly (src/SimpleJSON), so it is found by name.
        /// </summary>
        internal static JSONNode NewArray()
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
