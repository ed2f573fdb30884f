// Stands in for the SimpleJSON plug-in: the node every JSON value is, with its reader and writer.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        /// <summary>
        /// A key that is not there reads as a node that equals null; assigning through it adds the key.
        /// </summary>
        public virtual JSONNode this[string aKey]
        {
            // Reading a key on a node that is no object gives a missing node in this stub, where
            // the library's base indexer gives null.
            get { return new JSONLazy(this, aKey); }
            // Writing a key on a node that is no object throws in this stub; the library's base
            // setter ignores the write.
            set { throw new InvalidOperationException("JSON " + GetType().Name + " holds no keys"); }
        }

        /// <summary>
        /// Likewise, an index read gives a missing node and an index write throws here, while the
        /// library's base indexer gives null and ignores the write.
        /// </summary>
        public virtual JSONNode this[int aIndex]
        {
            get { return new JSONLazy(this, null); }
            set { throw new InvalidOperationException("JSON " + GetType().Name + " holds no items"); }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        /// <summary>
        /// Value has no setter in this stub, while the library's Value can also be set.
        /// </summary>
        public virtual string Value
        {
            get { return ""; }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
            // Both Add overloads throw here on a node that holds no children; in the library's
            // base class they do nothing.
            throw new InvalidOperationException("JSON " + GetType().Name + " holds no keys");
        }

        public virtual void Add(JSONNode aItem)
        {
            throw new InvalidOperationException("JSON " + GetType().Name + " holds no items");
        }

        public virtual int AsInt
        {
            get { return (int)AsDouble; }
        }

        public virtual long AsLong
        {
            get
            {
                long result;
                if (long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
                return (long)AsDouble;
            }
        }

        public virtual float AsFloat
        {
            get { return (float)AsDouble; }
        }

        public virtual double AsDouble
        {
            get
            {
                double result;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
                return 0.0;
            }
        }

        public virtual bool AsBool
        {
            get
            {
                bool result;
                if (bool.TryParse(Value, out result))
                {
                    return result;
                }
                // Text that is not "true" or "false" counts as true here only when it parses as a
                // nonzero number, so "yes" gives false; the library treats any non-empty text as
                // true.
                return AsDouble != 0.0;
            }
        }

        public virtual JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        public virtual JSONObject AsObject
        {
            get { return this as JSONObject; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            WriteTo(sb);
            return sb.ToString();
        }

        internal abstract void WriteTo(StringBuilder sb);

        public static implicit operator JSONNode(string s)
        {
            return s == null ? (JSONNode)new JSONNull() : new JSONString(s);
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        public static implicit operator JSONNode(int n)
        {
            return new JSONNumber(n);
        }

        public static implicit operator int(JSONNode d)
        {
            return d == null ? 0 : d.AsInt;
        }

        public static implicit operator JSONNode(long n)
        {
            return new JSONNumber(n);
        }

        public static implicit operator long(JSONNode d)
        {
            return d == null ? 0L : d.AsLong;
        }

        public static implicit operator JSONNode(float n)
        {
            return new JSONNumber(n);
        }

        public static implicit operator float(JSONNode d)
        {
            return d == null ? 0f : d.AsFloat;
        }

        public static implicit operator JSONNode(double n)
        {
            return new JSONNumber(n);
        }

        public static implicit operator double(JSONNode d)
        {
            return d == null ? 0.0 : d.AsDouble;
        }

        public static implicit operator JSONNode(bool b)
        {
            return new JSONBool(b);
        }

        public static implicit operator bool(JSONNode d)
        {
            return d == null ? false : d.AsBool;
        }

        /// <summary>
        /// A missing key, a JSON null and a null reference all count as null.
        /// </summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            bool aNull = a is null || a is JSONNull || a is JSONLazy;
            bool bNull = b is null || b is JSONNull || b is JSONLazy;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Reads JSON text into nodes; empty text gives null.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null)
            {
                return null;
            }
            int pos = 0;
            SkipSpace(aJSON, ref pos);
            if (pos >= aJSON.Length)
            {
                return null;
            }
            JSONNode node = ReadValue(aJSON, ref pos);
            SkipSpace(aJSON, ref pos);
            if (pos < aJSON.Length)
            {
                throw new FormatException("JSON: unexpected '" + aJSON[pos] + "' at " + pos);
            }
            return node;
        }

        static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos]))
            {
                pos++;
            }
        }

        static JSONNode ReadValue(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            if (pos >= s.Length)
            {
                throw new FormatException("JSON: unexpected end of text");
            }
            char c = s[pos];
            if (c == '{')
            {
                JSONObject obj = new JSONObject();
                pos++;
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == '}')
                {
                    pos++;
                    return obj;
                }
                while (true)
                {
                    SkipSpace(s, ref pos);
                    if (pos >= s.Length || s[pos] != '"')
                    {
                        throw new FormatException("JSON: key expected at " + pos);
                    }
                    string key = ReadString(s, ref pos);
                    SkipSpace(s, ref pos);
                    Expect(s, ref pos, ':');
                    obj.Add(key, ReadValue(s, ref pos));
                    SkipSpace(s, ref pos);
                    if (pos < s.Length && s[pos] == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect(s, ref pos, '}');
                    return obj;
                }
            }
            if (c == '[')
            {
                JSONArray arr = new JSONArray();
                pos++;
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == ']')
                {
                    pos++;
                    return arr;
                }
                while (true)
                {
                    arr.Add(ReadValue(s, ref pos));
                    SkipSpace(s, ref pos);
                    if (pos < s.Length && s[pos] == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect(s, ref pos, ']');
                    return arr;
                }
            }
            if (c == '"')
            {
                return new JSONString(ReadString(s, ref pos));
            }
            int start = pos;
            while (pos < s.Length && s[pos] != ',' && s[pos] != '}' && s[pos] != ']' && s[pos] != ':' && !char.IsWhiteSpace(s[pos]))
            {
                pos++;
            }
            string token = s.Substring(start, pos - start);
            // Tokens are matched case-sensitively here, so True or NULL fall through to the number
            // check and throw; the library lowercases a token before these checks.
            if (token == "true")
            {
                return new JSONBool(true);
            }
            if (token == "false")
            {
                return new JSONBool(false);
            }
            if (token == "null")
            {
                return new JSONNull();
            }
            double number;
            if (token.Length > 0 && double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return new JSONNumber(number);
            }
            // An unquoted token that is no number, true, false or null throws in this stub; the
            // library's parser keeps it as a string.
            throw new FormatException("JSON: bad value '" + token + "' at " + start);
        }

        static void Expect(string s, ref int pos, char c)
        {
            if (pos >= s.Length || s[pos] != c)
            {
                throw new FormatException("JSON: '" + c + "' expected at " + pos);
            }
            pos++;
        }

        static string ReadString(string s, ref int pos)
        {
            pos++;
            StringBuilder sb = new StringBuilder();
            while (pos < s.Length)
            {
                char c = s[pos++];
                if (c == '"')
                {
                    return sb.ToString();
                }
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (pos >= s.Length)
                {
                    break;
                }
                char e = s[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (pos + 4 > s.Length)
                        {
                            throw new FormatException("JSON: short \\u escape at " + pos);
                        }
                        sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        pos += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
            throw new FormatException("JSON: unterminated string");
        }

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
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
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
