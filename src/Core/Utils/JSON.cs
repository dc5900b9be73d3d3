using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace Core.Utils
{
    // Objects decode to Hashtable, arrays to ArrayList, numbers to long or double; bad input gives null.
    public static class JSON
    {
        public static object JsonDecode(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                int i = 0;
                return Parse(json, ref i);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                return null;
            }
        }

        public static string JsonEncode(object value)
        {
            StringBuilder sb = new StringBuilder();
            Encode(value, sb);
            return sb.ToString();
        }

        private static object Parse(string s, ref int i)
        {
            while (char.IsWhiteSpace(s[i]))
            {
                i++;
            }
            char c = s[i];
            if (c == '{' || c == '[')
            {
                Hashtable table = new Hashtable();
                ArrayList list = new ArrayList();
                char end = c == '{' ? '}' : ']';
                for (i++; ; )
                {
                    while (char.IsWhiteSpace(s[i]) || s[i] == ',')
                    {
                        i++;
                    }
                    if (s[i] == end)
                    {
                        i++;
                        return c == '{' ? (object)table : list;
                    }
                    if (c == '[')
                    {
                        list.Add(Parse(s, ref i));
                        continue;
                    }
                    string key = (string)Parse(s, ref i);
                    while (s[i] != ':')
                    {
                        i++;
                    }
                    i++;
                    table[key] = Parse(s, ref i);
                }
            }
            if (c == '"')
            {
                StringBuilder sb = new StringBuilder();
                for (i++; s[i] != '"'; )
                {
                    char ch = s[i++];
                    if (ch == '\\')
                    {
                        ch = s[i++];
                        switch (ch)
                        {
                            case 'b': ch = '\b'; break;
                            case 'f': ch = '\f'; break;
                            case 'n': ch = '\n'; break;
                            case 'r': ch = '\r'; break;
                            case 't': ch = '\t'; break;
                            case 'u': ch = (char)Convert.ToInt32(s.Substring(i, 4), 16); i += 4; break;
                        }
                    }
                    sb.Append(ch);
                }
                i++;
                return sb.ToString();
            }
            foreach (string word in new[] { "true", "false", "null" })
            {
                if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0)
                {
                    i += word.Length;
                    return word == "null" ? null : (object)(word == "true");
                }
            }
            int start = i;
            while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0)
            {
                i++;
            }
            string number = s.Substring(start, i - start);
            long l;
            if (number.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
            {
                return l;
            }
            return double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static void Encode(object value, StringBuilder sb)
        {
            if (value == null)
            {
                sb.Append("null");
            }
            else if (value is bool)
            {
                sb.Append((bool)value ? "true" : "false");
            }
            else if (value is IDictionary)
            {
                sb.Append('{');
                string separator = "";
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    sb.Append(separator);
                    Encode(entry.Key.ToString(), sb);
                    sb.Append(':');
                    Encode(entry.Value, sb);
                    separator = ",";
                }
                sb.Append('}');
            }
            else if (value is IEnumerable && !(value is string))
            {
                sb.Append('[');
                string separator = "";
                foreach (object item in (IEnumerable)value)
                {
                    sb.Append(separator);
                    Encode(item, sb);
                    separator = ",";
                }
                sb.Append(']');
            }
            else if (value.GetType().IsPrimitive && !(value is char) || value is decimal)
            {
                sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            }
            else
            {
                sb.Append('"');
                foreach (char c in value.ToString())
                {
                    switch (c)
                    {
                        case '"': sb.Append("\\\""); break;
                        case '\\': sb.Append("\\\\"); break;
                        case '\n': sb.Append("\\n"); break;
                        case '\r': sb.Append("\\r"); break;
                        case '\t': sb.Append("\\t"); break;
                        default:
                            if (c < ' ')
                            {
                                sb.Append("\\u").Append(((int)c).ToString("x4"));
                            }
                            else
                            {
                                sb.Append(c);
                            }
                            break;
                    }
                }
                sb.Append('"');
            }
        }
    }
}
