// Stand-in for UnityEngine.JsonUtility: fields-only JSON as Unity does it, over System.Text.Json's reader and writer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static string ToJson(object obj)
        {
            if (obj == null)
                return "";
            var options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, options))
                    WriteObject(writer, obj, obj.GetType());
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
                return default(T);
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (var doc = JsonDocument.Parse(json, options))
                return (T)Read(doc.RootElement, typeof(T), null);
        }

        /// <summary>
        /// Unity's serialized fields: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type; base class first.
        /// </summary>
        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(Declared))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && Serializable(f.FieldType))
                        yield return f;
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                return true;
            if (IsArray(t))
                return Serializable(t.GetElementType());
            // List<T> fields fall under the System namespace test and fields holding a
            // UnityEngine.Object are refused, so both are left out here, while Unity writes a
            // List<T> like an array and an Object reference as its instance ID.
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface
                || (t.Namespace ?? "").StartsWith("System"))
                return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0 || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        private static bool IsArray(Type t) => t.IsArray && t.GetArrayRank() == 1;

        private static object Create(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return RuntimeHelpers.GetUninitializedObject(t);
            return Activator.CreateInstance(t, true);
        }

        private static void WriteObject(Utf8JsonWriter w, object obj, Type type)
        {
            w.WriteStartObject();
            foreach (var f in Fields(type))
            {
                w.WritePropertyName(f.Name);
                Write(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }

        /// <summary>
        /// Nesting has no depth limit here: a null class-typed field is filled with a new instance
        /// and written in turn, so a serializable class with a field of its own type recurses
        /// without end, while Unity stops at a nesting depth of 10.
        /// </summary>
        private static void Write(Utf8JsonWriter w, object v, Type t)
        {
            if (t.IsEnum)
            {
                t = Enum.GetUnderlyingType(t);
                v = Convert.ChangeType(v, t);
            }
            if (t == typeof(string))
                w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool))
                w.WriteBooleanValue((bool)v);
            else if (t == typeof(float))
                w.WriteNumberValue((float)v);
            else if (t.IsPrimitive)
                w.WriteNumberValue(Convert.ToInt64(v));
            else if (IsArray(t))
            {
                w.WriteStartArray();
                if (v != null)
                    foreach (object item in (Array)v)
                        Write(w, item, t.GetElementType());
                w.WriteEndArray();
            }
            else
                WriteObject(w, v ?? Create(t), t);
        }

        /// <summary>
        /// Reads e as type t into current (kept when the JSON does not fit the type); missing members stay as they are.
        /// </summary>
        private static object Read(JsonElement e, Type t, object current)
        {
            if (t == typeof(string))
                return e.ValueKind == JsonValueKind.String ? e.GetString() : current;
            if (t == typeof(bool))
                return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False ? e.GetBoolean() : current;
            if (t.IsPrimitive || t.IsEnum)
            {
                if (e.ValueKind != JsonValueKind.Number)
                    return current;
                Type nt = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
                long l;
                object n = e.TryGetInt64(out l) ? Convert.ChangeType(l, nt) : Convert.ChangeType(e.GetDouble(), nt);
                return t.IsEnum ? Enum.ToObject(t, n) : n;
            }
            if (IsArray(t))
            {
                if (e.ValueKind != JsonValueKind.Array)
                    return current;
                Type et = t.GetElementType();
                Array array = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (var item in e.EnumerateArray())
                    array.SetValue(Read(item, et, et.IsValueType ? Activator.CreateInstance(et) : null), i++);
                return array;
            }
            if (e.ValueKind != JsonValueKind.Object)
                return current;
            object obj = current ?? Create(t);
            foreach (var f in Fields(t))
            {
                JsonElement member;
                if (e.TryGetProperty(f.Name, out member))
                    f.SetValue(obj, Read(member, f.FieldType, f.GetValue(obj)));
            }
            return obj;
        }
    }
}
