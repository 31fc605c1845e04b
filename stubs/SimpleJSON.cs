// Stand-in for the SimpleJSON library (not its code): a small parser. Like the version the game was
// written for, every scalar is kept as text and ToString() writes it quoted, numbers too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
    public class JSONNode
    {
        public string Value;

        public virtual JSONNode this[string key] { get { return null; } }
        public JSONArray AsArray { get { return this as JSONArray; } }

        public override string ToString()
        {
            return Quote(Value);
        }

        public static implicit operator string(JSONNode node)
        {
            return node?.Value;
        }

        internal static string Quote(string text)
        {
            // Escapes only backslash, quote and newline; SimpleJSON also escapes tab, carriage
            // return, backspace and form feed.
            return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
        }
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        private readonly List<JSONNode> _items = new List<JSONNode>();

        public void Add(JSONNode item) { _items.Add(item); }
        public IEnumerator<JSONNode> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public override string ToString() { return "[" + string.Join(",", _items) + "]"; }
    }

    public class JSONClass : JSONNode
    {
        internal readonly Dictionary<string, JSONNode> Items = new Dictionary<string, JSONNode>();

        /// <summary>
        /// A missing key gives null here; SimpleJSON gives a placeholder node that compares equal
        /// to null.
        /// </summary>
        public override JSONNode this[string key] { get { return Items.TryGetValue(key, out var node) ? node : null; } }
        public override string ToString() { return "{" + string.Join(",", Items.Select(i => Quote(i.Key) + ":" + i.Value)) + "}"; }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            var at = 0;
            var node = Read(text, ref at);
            Skip(text, ref at);
            if (at < text.Length)
                throw new FormatException("Unexpected text at " + at);
            return node;
        }

        private static void Skip(string text, ref int at)
        {
            while (at < text.Length && char.IsWhiteSpace(text[at]))
                at++;
        }

        private static void Expect(string text, ref int at, char c)
        {
            Skip(text, ref at);
            if (at >= text.Length || text[at] != c)
                throw new FormatException("Expected '" + c + "' at " + at);
            at++;
        }

        private static JSONNode Read(string text, ref int at)
        {
            Skip(text, ref at);
            if (at >= text.Length)
                throw new FormatException("Unexpected end");
            switch (text[at])
            {
                case '{':
                case '[':
                    var close = text[at] == '{' ? '}' : ']';
                    JSONNode node = close == '}' ? new JSONClass() : new JSONArray();
                    at++;
                    Skip(text, ref at);
                    while (text[at] != close)
                    {
                        if (node is JSONClass obj)
                        {
                            var key = ReadString(text, ref at);
                            Expect(text, ref at, ':');
                            obj.Items[key] = Read(text, ref at);
                        }
                        else
                            ((JSONArray)node).Add(Read(text, ref at));
                        Skip(text, ref at);
                        if (text[at] == ',')
                            at++;
                        else if (text[at] != close)
                            throw new FormatException("Expected ',' or '" + close + "' at " + at);
                    }
                    at++;
                    return node;
                case '"':
                    return new JSONNode { Value = ReadString(text, ref at) };
                default:
                    var start = at;
                    while (at < text.Length && ",]} \t\r\n".IndexOf(text[at]) < 0)
                        at++;
                    return new JSONNode { Value = text.Substring(start, at - start) };
            }
        }

        private static string ReadString(string text, ref int at)
        {
            Expect(text, ref at, '"');
            var result = new StringBuilder();
            while (text[at] != '"')
            {
                var c = text[at++];
                if (c == '\\')
                {
                    c = text[at++];
                    if (c == 'u')
                    {
                        c = (char)Convert.ToInt32(text.Substring(at, 4), 16);
                        at += 4;
                    }
                    else
                        c = c == 'n' ? '\n' : c == 't' ? '\t' : c == 'r' ? '\r' : c;
                }
                result.Append(c);
            }
            at++;
            return result.ToString();
        }
    }
}
