// Stand-in for the SimpleJSON library (not available here): a JSON tree that parses and prints real JSON text.
// A missing key or index gives a lazy node that compares equal to null, reads as "" / 0 / false,
// and attaches itself to its parent when AsObject or AsArray is taken from it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        /// <summary>
        /// Indexing a node that is neither an object nor an array gives a detached lazy node that
        /// compares equal to null. SimpleJSON's base indexers return a plain null instead, so a
        /// chained lookup such as node["a"]["b"] on a string value throws there but not here.
        /// </summary>
        public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(null, null); } set { } }
        public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(null, null); } set { } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }

        public int AsInt
        {
            get
            {
                int i;
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                    return i;
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
        }

        public float AsFloat
        {
            get
            {
                float f;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
            }
        }

        public bool AsBool
        {
            get
            {
                bool b;
                if (bool.TryParse(Value, out b))
                    return b;
                double d;
                // Numeric text is read by its value here, so "0" gives false and "1.5" gives true.
                // In SimpleJSON's AsBool, once bool.TryParse fails, any non-empty text gives true,
                // "0" included.
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    return d != 0;
                return !string.IsNullOrEmpty(Value);
            }
        }

        public virtual JSONArray AsArray { get { return this as JSONArray; } }
        public virtual JSONClass AsObject { get { return this as JSONClass; } }

        internal virtual bool IsNull { get { return false; } }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal abstract void Write(StringBuilder sb);

        internal static void WriteString(StringBuilder sb, string s)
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
            sb.Append('"');
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s);
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            bool aNull = ReferenceEquals(a, null) || a.IsNull;
            bool bNull = b == null || (b is JSONNode && ((JSONNode)b).IsNull);
            return aNull && bNull;
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> list = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= list.Count)
                    return new JSONLazyCreator(this, null);
                return list[aIndex];
            }
            set
            {
                if (aIndex < 0 || aIndex >= list.Count)
                    list.Add(value);
                else
                    list[aIndex] = value;
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(null, null); }
            set { list.Add(value); }
        }

        public override int Count { get { return list.Count; } }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                    sb.Append(',');
                JSONData.WriteNode(sb, list[i]);
            }
            sb.Append(']');
        }
    }

    public class JSONClass : JSONNode
    {
        readonly List<string> keys = new List<string>();
        readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                if (aKey != null && dict.TryGetValue(aKey, out node))
                    return node;
                return new JSONLazyCreator(this, aKey);
            }
            set
            {
                if (aKey == null)
                    aKey = "";
                if (!dict.ContainsKey(aKey))
                    keys.Add(aKey);
                dict[aKey] = value;
            }
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= keys.Count)
                    return new JSONLazyCreator(null, null);
                return dict[keys[aIndex]];
            }
            set
            {
                if (aIndex >= 0 && aIndex < keys.Count)
                    dict[keys[aIndex]] = value;
            }
        }

        public override int Count { get { return keys.Count; } }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < keys.Count; i++)
            {
                if (i > 0)
                    sb.Append(',');
                WriteString(sb, keys[i]);
                sb.Append(':');
                JSONData.WriteNode(sb, dict[keys[i]]);
            }
            sb.Append('}');
        }
    }

    public class JSONData : JSONNode
    {
        enum Kind { String, Number, Bool, Null }

        string data;
        Kind kind;

        public JSONData(string aData)
        {
            data = aData;
            kind = aData == null ? Kind.Null : Kind.String;
        }

        public JSONData(int aData)
        {
            data = aData.ToString(CultureInfo.InvariantCulture);
            kind = Kind.Number;
        }

        public JSONData(bool aData)
        {
            data = aData ? "true" : "false";
            kind = Kind.Bool;
        }

        JSONData(string aData, Kind aKind)
        {
            data = aData;
            kind = aKind;
        }

        public override string Value
        {
            get { return data ?? ""; }
            set { data = value; kind = value == null ? Kind.Null : Kind.String; }
        }

        internal override bool IsNull { get { return kind == Kind.Null; } }

        internal override void Write(StringBuilder sb)
        {
            if (kind == Kind.String)
                WriteString(sb, data);
            else if (kind == Kind.Null)
                sb.Append("null");
            else
                sb.Append(data);
        }

        internal static void WriteNode(StringBuilder sb, JSONNode node)
        {
            if (ReferenceEquals(node, null) || node is JSONLazyCreator)
                sb.Append("null");
            else
                node.Write(sb);
        }

        internal static JSONNode FromElement(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass c = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject())
                        c[p.Name] = FromElement(p.Value);
                    return c;
                case JsonValueKind.Array:
                    JSONArray a = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray())
                        a[-1] = FromElement(item);
                    return a;
                case JsonValueKind.String:
                    return new JSONData(e.GetString(), Kind.String);
                case JsonValueKind.Number:
                    return new JSONData(e.GetRawText(), Kind.Number);
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return new JSONData(e.GetRawText(), Kind.Bool);
                default:
                    return new JSONData(null, Kind.Null);
            }
        }
    }

    internal class JSONLazyCreator : JSONNode
    {
        JSONNode parent;
        readonly string key;

        public JSONLazyCreator(JSONNode aParent, string aKey)
        {
            parent = aParent;
            key = aKey;
        }

        T Attach<T>(T node) where T : JSONNode
        {
            if (!ReferenceEquals(parent, null))
                parent[key] = node;
            parent = null;
            return node;
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { Attach(new JSONClass())[aKey] = value; }
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(null, null); }
            set { Attach(new JSONArray())[aIndex] = value; }
        }

        public override JSONArray AsArray { get { return Attach(new JSONArray()); } }
        public override JSONClass AsObject { get { return Attach(new JSONClass()); } }

        internal override bool IsNull { get { return true; } }

        internal override void Write(StringBuilder sb)
        {
        }
    }

    public static class JSON
    {
        static readonly JsonDocumentOptions options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
                return null;
            // System.Text.Json does the parsing here, so malformed text throws its JsonException.
            // Only standard JSON is accepted, plus the comments and trailing commas these options
            // allow, whereas SimpleJSON reads text with a hand-written parser of its own.
            using (JsonDocument doc = JsonDocument.Parse(aJSON, options))
                return JSONData.FromElement(doc.RootElement);
        }
    }
}
