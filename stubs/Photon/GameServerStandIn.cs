// Stand-in for the game server (not available here); it has no game logic. It shows every operation the
// client sends (NetworkingPeer.OpCustom) and delivers the replies and pushes the host gives it, and it reads
// and writes the host's value syntax: {1: 5, 2: 5L, 3: 5b, 4: 1.5f, 5: true, 6: "text", 7: [1,2], 8: json{...}, 9: null,
// 10: {8: 4000L}}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;
using ExitGames.Client.Photon;

/// <summary>
/// Deliver wraps parameters and a return code in an OperationResponse for
/// PhotonNetwork.DeliverResponse, and Reset empties Sent and calls PhotonNetwork.Reset.
/// ParseParameters and ParseValue run a Reader whose one position only moves forward as Value picks
/// a parser from the next character, then require that only whitespace is left. Numbers become
/// long, byte or float by suffix, else double when they contain '.' or an exponent, else int;
/// arrays and maps take the one type of their items or fall back to object. FormatValue writes that
/// syntax back, giving enums as their underlying number and JSON byte arrays as json text.
/// </summary>
public static class GameServerStandIn
{
    public static Action<string> Output = Console.WriteLine;
    public static readonly List<KeyValuePair<byte, Dictionary<byte, object>>> Sent = new List<KeyValuePair<byte, Dictionary<byte, object>>>();

    // Queues an operation response (reply or push) for the client's OnOperationResponse on the next frame.
    public static void Deliver(byte opCode, Dictionary<byte, object> parameters, short returnCode = 0, string debugMessage = null)
    {
        PhotonNetwork.DeliverResponse(new OperationResponse
        {
            OperationCode = opCode,
            ReturnCode = returnCode,
            DebugMessage = debugMessage,
            Parameters = parameters ?? new Dictionary<byte, object>()
        });
    }

    public static void Reset()
    {
        Sent.Clear();
        PhotonNetwork.Reset();
    }

    public static Dictionary<byte, object> ParseParameters(string text)
    {
        Reader r = new Reader(text);
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        if (!r.End)
        {
            r.Expect('{');
            if (!r.Accept('}'))
            {
                do
                {
                    object key = r.Value();
                    if (!(key is byte) && !(key is int && (int)key >= 0 && (int)key <= 255))
                        throw r.Error("a key must be a number from 0 to 255");
                    r.Expect(':');
                    parameters[Convert.ToByte(key)] = r.Value();
                }
                while (r.Accept(','));
                r.Expect('}');
            }
        }
        r.ExpectEnd();
        return parameters;
    }

    public static object ParseValue(string text)
    {
        Reader r = new Reader(text);
        object value = r.Value();
        r.ExpectEnd();
        return value;
    }

    public static string Format(Dictionary<byte, object> parameters)
    {
        return FormatValue(parameters ?? new Dictionary<byte, object>());
    }

    public static string FormatValue(object v)
    {
        if (v == null)
            return "null";
        if (v is Enum)
            return FormatValue(Convert.ChangeType(v, Enum.GetUnderlyingType(v.GetType())));
        if (v is string)
            return Quote((string)v);
        if (v is bool)
            return (bool)v ? "true" : "false";
        if (v is long)
            return ((long)v).ToString(CultureInfo.InvariantCulture) + "L";
        if (v is byte)
            return ((byte)v).ToString(CultureInfo.InvariantCulture) + "b";
        if (v is float)
            return ((float)v).ToString("R", CultureInfo.InvariantCulture) + "f";
        if (v is byte[])
        {
            string json = AsJson((byte[])v);
            if (json != null)
                return "json" + json;
        }
        if (v is IDictionary)
        {
            List<string> entries = new List<string>();
            foreach (DictionaryEntry e in (IDictionary)v)
                entries.Add((e.Key is byte ? e.Key.ToString() : FormatValue(e.Key)) + ": " + FormatValue(e.Value));
            return "{" + string.Join(", ", entries) + "}";
        }
        if (v is Array)
        {
            List<string> items = new List<string>();
            foreach (object item in (Array)v)
                items.Add(FormatValue(item));
            return "[" + string.Join(",", items) + "]";
        }
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    static string Quote(string s)
    {
        StringBuilder sb = new StringBuilder("\"");
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default: sb.Append(c); break;
            }
        }
        return sb.Append('"').ToString();
    }

    // The text of bytes that are UTF-8 JSON (an object or an array), else null.
    static string AsJson(byte[] bytes)
    {
        try
        {
            string text = new UTF8Encoding(false, true).GetString(bytes).Trim();
            if (text.Length == 0 || (text[0] != '{' && text[0] != '['))
                return null;
            using (JsonDocument.Parse(text))
                return text;
        }
        catch (Exception)
        {
            return null;
        }
    }

    class Reader
    {
        readonly string s;
        int pos;

        public Reader(string text)
        {
            s = text ?? "";
        }

        public bool End
        {
            get
            {
                Skip();
                return pos >= s.Length;
            }
        }

        void Skip()
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos]))
                pos++;
        }

        public FormatException Error(string message)
        {
            return new FormatException(message + " at position " + pos + " in: " + s);
        }

        public bool Accept(char c)
        {
            Skip();
            if (pos < s.Length && s[pos] == c)
            {
                pos++;
                return true;
            }
            return false;
        }

        public void Expect(char c)
        {
            if (!Accept(c))
                throw Error("'" + c + "' expected");
        }

        public void ExpectEnd()
        {
            if (!End)
                throw Error("unexpected text");
        }

        public object Value()
        {
            if (End)
                throw Error("a value expected");
            char c = s[pos];
            if (c == '"')
                return StringValue();
            if (c == '[')
                return ArrayValue();
            if (c == '{')
                return MapValue();
            if (c == '-' || char.IsDigit(c))
                return Number();
            int start = pos;
            while (pos < s.Length && char.IsLetter(s[pos]))
                pos++;
            string word = s.Substring(start, pos - start);
            // int[], long[], string[]...: an empty array of that type.
            if (EmptyArrays.ContainsKey(word) && string.CompareOrdinal(s, pos, "[]", 0, 2) == 0)
            {
                pos += 2;
                return Array.CreateInstance(EmptyArrays[word], 0);
            }
            switch (word)
            {
                case "null": return null;
                case "true": return true;
                case "false": return false;
                case "json":
                    if (pos < s.Length && (s[pos] == '{' || s[pos] == '['))
                        return Json();
                    break;
            }
            pos = start;
            throw Error("unknown value");
        }

        static readonly Dictionary<string, Type> EmptyArrays = new Dictionary<string, Type>
        {
            { "int", typeof(int) }, { "long", typeof(long) }, { "byte", typeof(byte) }, { "float", typeof(float) },
            { "bool", typeof(bool) }, { "string", typeof(string) }
        };

        string StringValue()
        {
            StringBuilder sb = new StringBuilder();
            pos++;
            while (true)
            {
                if (pos >= s.Length)
                    throw Error("unterminated string");
                char c = s[pos++];
                if (c == '"')
                    return sb.ToString();
                if (c == '\\')
                {
                    if (pos >= s.Length)
                        throw Error("unterminated string");
                    char e = s[pos++];
                    switch (e)
                    {
                        case '"': case '\\': sb.Append(e); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        default: throw Error("unknown escape \\" + e);
                    }
                }
                else
                    sb.Append(c);
            }
        }

        object Number()
        {
            int start = pos;
            if (s[pos] == '-')
                pos++;
            bool real = false;
            while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.' || s[pos] == 'e' || s[pos] == 'E'
                || ((s[pos] == '+' || s[pos] == '-') && (s[pos - 1] == 'e' || s[pos - 1] == 'E'))))
            {
                real |= !char.IsDigit(s[pos]);
                pos++;
            }
            string token = s.Substring(start, pos - start);
            char suffix = pos < s.Length ? s[pos] : ' ';
            try
            {
                switch (suffix)
                {
                    case 'L':
                        pos++;
                        return long.Parse(token, CultureInfo.InvariantCulture);
                    case 'b':
                        pos++;
                        return byte.Parse(token, CultureInfo.InvariantCulture);
                    case 'f':
                        pos++;
                        return float.Parse(token, NumberStyles.Float, CultureInfo.InvariantCulture);
                    default:
                        if (real)
                            return double.Parse(token, NumberStyles.Float, CultureInfo.InvariantCulture);
                        return int.Parse(token, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                throw Error("bad number " + token + (suffix == 'L' || suffix == 'b' || suffix == 'f' ? suffix.ToString() : ""));
            }
        }

        // [] is an empty int[]; elements of one kind give an array of that kind, mixed ones an object[].
        Array ArrayValue()
        {
            pos++;
            List<object> items = new List<object>();
            if (!Accept(']'))
            {
                do
                    items.Add(Value());
                while (Accept(','));
                Expect(']');
            }
            Type type = Kind(items, typeof(int));
            Array array = Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++)
                array.SetValue(items[i], i);
            return array;
        }

        // The one type of the items (empty: the given one), else object.
        static Type Kind(List<object> items, Type empty)
        {
            Type type = items.Count == 0 ? empty : null;
            foreach (object item in items)
            {
                if (item == null || (type != null && type != item.GetType()))
                    return typeof(object);
                type = item.GetType();
            }
            return type;
        }

        // {8: 4000L, 7: 0L}: a map typed by its entries as arrays are (here Dictionary<int,long>); {} is an
        // empty Dictionary<int,long>.
        IDictionary MapValue()
        {
            pos++;
            List<object> keys = new List<object>(), values = new List<object>();
            if (!Accept('}'))
            {
                do
                {
                    keys.Add(Value());
                    Expect(':');
                    values.Add(Value());
                }
                while (Accept(','));
                Expect('}');
            }
            IDictionary map = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(Kind(keys, typeof(int)), Kind(values, typeof(long))));
            for (int i = 0; i < keys.Count; i++)
                map[keys[i]] = values[i];
            return map;
        }

        // json{...} or json[...]: the UTF-8 bytes of that JSON text.
        byte[] Json()
        {
            int start = pos, depth = 0;
            bool inString = false;
            do
            {
                if (pos >= s.Length)
                    throw Error("unterminated json");
                char c = s[pos++];
                if (inString)
                {
                    if (c == '\\')
                        pos++;
                    else if (c == '"')
                        inString = false;
                }
                else if (c == '"')
                    inString = true;
                else if (c == '{' || c == '[')
                    depth++;
                else if (c == '}' || c == ']')
                    depth--;
            }
            while (depth > 0);
            string text = s.Substring(start, pos - start);
            try
            {
                using (JsonDocument.Parse(text))
                    return Encoding.UTF8.GetBytes(text);
            }
            catch (JsonException e)
            {
                throw Error("bad json (" + e.Message + ")");
            }
        }
    }
}
