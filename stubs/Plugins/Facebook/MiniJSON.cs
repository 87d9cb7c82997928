// Stand-in for the Facebook SDK's Facebook.MiniJSON: a small JSON reader and writer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        // Objects become Dictionary<string,object>, arrays List<object>, integers long, other numbers double; bad text gives null.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                var r = new Reader(json);
                object v = r.Value();
                // Text left after the first value makes the whole result null here, while MiniJSON
                // returns that first value and ignores the rest.
                return r.End() ? v : null;
            }
            catch (Exception) { return null; }
        }

        sealed class Reader
        {
            readonly string s;
            int i;

            public Reader(string s) { this.s = s; }

            public bool End()
            {
                while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                return i == s.Length;
            }

            char Peek() { End(); return s[i]; }

            public object Value()
            {
                char c = Peek();
                if (c == '{')
                {
                    var d = new Dictionary<string, object>();
                    Items('}', () => { string k = (string)Value(); if (Peek() != ':') throw new FormatException(); i++; d[k] = Value(); });
                    return d;
                }
                if (c == '[')
                {
                    var l = new List<object>();
                    Items(']', () => l.Add(Value()));
                    return l;
                }
                if (c == '"') return Text();
                if (Word("true")) return true;
                if (Word("false")) return false;
                if (Word("null")) return null;
                int start = i;
                while (i < s.Length && "+-.eE0123456789".IndexOf(s[i]) >= 0) i++;
                string n = s.Substring(start, i - start);
                long lv;
                if (long.TryParse(n, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out lv)) return lv;
                return double.Parse(n, NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            // The items between the opening bracket at i and close, separated by commas.
            void Items(char close, Action item)
            {
                i++;
                if (Peek() == close) { i++; return; }
                while (true)
                {
                    item();
                    char c = Peek();
                    i++;
                    if (c == close) return;
                    if (c != ',') throw new FormatException();
                }
            }

            bool Word(string w)
            {
                if (string.CompareOrdinal(s, i, w, 0, w.Length) != 0) return false;
                i += w.Length;
                return true;
            }

            string Text()
            {
                var sb = new StringBuilder();
                i++;
                while (true)
                {
                    char c = s[i++];
                    if (c == '"') return sb.ToString();
                    if (c != '\\') { sb.Append(c); continue; }
                    c = s[i++];
                    switch (c)
                    {
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'u': sb.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
                        default: sb.Append(c); break;
                    }
                }
            }
        }

        // Enum keys and values are written by name; other unknown objects as their ToString() text.
        public static string Serialize(object o)
        {
            if (o == null) return "null";
            if (o is bool) return (bool)o ? "true" : "false";
            if (o is string || o is Enum || o is char) return Quote(o.ToString());
            var d = o as IDictionary;
            if (d != null) return "{" + string.Join(",", d.Keys.Cast<object>().Select(k => Quote(k.ToString()) + ":" + Serialize(d[k]))) + "}";
            if (o is IEnumerable) return "[" + string.Join(",", ((IEnumerable)o).Cast<object>().Select(Serialize)) + "]";
            // A float is widened to double before the round-trip format, so 0.1f is written as
            // 0.10000000149011612, while MiniJSON formats the float itself and writes 0.1.
            if (o is float || o is double || o is decimal) return Convert.ToDouble(o).ToString("R", CultureInfo.InvariantCulture);
            if (o.GetType().IsPrimitive) return Convert.ToString(o, CultureInfo.InvariantCulture);
            return Quote(o.ToString());
        }

        static string Quote(string s)
        {
            var sb = new StringBuilder("\"");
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
            return sb.Append('"').ToString();
        }
    }
}
