// Stand-in for Unity's JsonUtility, with Unity's rules: public fields and [SerializeField] private
// fields (not static, readonly or [NonSerialized]); no properties; nested [Serializable] classes and
// structs (generic ones too), List<T> and arrays; enums as numbers; int/float/bool/string;
// Vector2/Vector3/Color as {"x":..}. Missing keys keep the field's value; UnityEngine.Object
// references are neither written nor read. The top level must be an object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private const int MaxDepth = 10;

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj, prettyPrint, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            var root = Parse(json);
            // A ScriptableObject type gets a new instance here, which is then filled from the
            // JSON. Unity's FromJson refuses types derived from UnityEngine.Object and leaves them
            // to FromJsonOverwrite.
            object target = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Engine.CreateInstance(type);
            return ReadObject(root, target, 0);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            ReadObject(Parse(json), objectToOverwrite, 0);
        }

        private static JsonObject Parse(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) throw new ArgumentException("JSON parse error: The document is empty.");
            JsonNode node;
            try
            {
                node = JsonNode.Parse(json, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            return node as JsonObject ?? throw new ArgumentException("JSON must represent an object type.");
        }

        /// <summary>The fields Unity serializes, base class fields first.</summary>
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            var fields = new List<FieldInfo>();
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSupported(f.FieldType))
                        fields.Add(f);
            return fields;
        }

        private static bool IsSupported(Type t)
        {
            if (IsScalar(t)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            var element = ElementType(t);
            if (element != null) return ElementType(element) == null && IsSupported(element);
            return Engine.IsSerializableClass(t);
        }

        private static bool IsScalar(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);

        private static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        // ---- writing ----

        private static void WriteObject(StringBuilder sb, object obj, bool pretty, int depth)
        {
            var fields = depth > MaxDepth ? new List<FieldInfo>() : SerializedFields(obj.GetType());
            if (fields.Count == 0) { sb.Append("{}"); return; }
            sb.Append('{');
            for (int i = 0; i < fields.Count; i++)
            {
                if (i > 0) sb.Append(',');
                NewLine(sb, pretty, depth + 1);
                WriteString(sb, fields[i].Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, fields[i].GetValue(obj), fields[i].FieldType, pretty, depth + 1);
            }
            NewLine(sb, pretty, depth);
            sb.Append('}');
        }

        private static void WriteValue(StringBuilder sb, object v, Type t, bool pretty, int depth)
        {
            if (t == typeof(string)) { WriteString(sb, (string)v ?? ""); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)); return; }
            if (t == typeof(float)) { sb.Append(Number((float)v)); return; }
            if (t == typeof(double)) { sb.Append(Number((double)v)); return; }
            if (t.IsPrimitive) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            var element = ElementType(t);
            if (element != null)
            {
                var list = (IList)v;
                if (list == null || list.Count == 0) { sb.Append("[]"); return; }
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    NewLine(sb, pretty, depth + 1);
                    WriteValue(sb, list[i], element, pretty, depth + 1);
                }
                NewLine(sb, pretty, depth);
                sb.Append(']');
                return;
            }
            WriteObject(sb, v ?? Engine.CreateInstance(t), pretty, depth);
        }

        private static string Number(double d) =>
            double.IsFinite(d) ? d.ToString("R", CultureInfo.InvariantCulture) : "0";
        private static string Number(float f) =>
            float.IsFinite(f) ? f.ToString("R", CultureInfo.InvariantCulture) : "0";

        private static void NewLine(StringBuilder sb, bool pretty, int depth)
        {
            if (pretty) sb.Append('\n').Append(' ', depth * 4);
        }

        private static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // ---- reading ----

        private static object ReadObject(JsonObject json, object target, int depth)
        {
            if (depth > MaxDepth) return target;
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (!json.TryGetPropertyValue(f.Name, out var node)) continue;
                if (TryRead(node, f.FieldType, f.GetValue(target), depth, out var value)) f.SetValue(target, value);
            }
            return target;
        }

        private static bool TryRead(JsonNode node, Type t, object existing, int depth, out object value)
        {
            value = null;
            if (node == null) return false;
            if (node is JsonValue jv)
            {
                if (t == typeof(string))
                {
                    if (!jv.TryGetValue(out string s)) return false;
                    value = s;
                    return true;
                }
                if (t == typeof(bool))
                {
                    if (jv.TryGetValue(out bool b)) { value = b; return true; }
                    if (jv.TryGetValue(out double n)) { value = n != 0; return true; }
                    return false;
                }
                if (t.IsEnum)
                {
                    if (jv.TryGetValue(out double n)) { value = Enum.ToObject(t, (long)n); return true; }
                    if (jv.TryGetValue(out string s) && Enum.TryParse(t, s, true, out var e)) { value = e; return true; }
                    return false;
                }
                if (t.IsPrimitive)
                {
                    double d;
                    if (!jv.TryGetValue(out d))
                    {
                        if (!jv.TryGetValue(out string s) || !double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return false;
                    }
                    value = t == typeof(float) || t == typeof(double) ? Convert.ChangeType(d, t, CultureInfo.InvariantCulture)
                        : Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
                    return true;
                }
                return false;
            }
            var element = ElementType(t);
            if (element != null)
            {
                if (!(node is JsonArray array)) return false;
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var item in array)
                    list.Add(TryRead(item, element, null, depth + 1, out var v) ? v : (element.IsValueType ? Activator.CreateInstance(element) : null));
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(element, list.Count);
                    list.CopyTo(arr, 0);
                    value = arr;
                }
                else value = list;
                return true;
            }
            if (node is JsonObject obj && Engine.IsSerializableClass(t))
            {
                value = ReadObject(obj, existing ?? Engine.CreateInstance(t), depth + 1);
                return true;
            }
            return false;
        }
    }
}
