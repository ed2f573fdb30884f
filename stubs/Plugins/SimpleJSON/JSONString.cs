// Stands in for the SimpleJSON plug-in: a JSON string.
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// A JSON string node that equals another JSONString or a plain string with the same text.
    /// </summary>
    public class JSONString : JSONNode
    {
        string data;

        public JSONString(string aData)
        {
            data = aData ?? "";
        }

        public override string Value
        {
            get { return data; }
        }

        public override bool Equals(object obj)
        {
            if (obj is string)
            {
                return data == (string)obj;
            }
            JSONString other = obj as JSONString;
            return other != null && other.data == data;
        }

        public override int GetHashCode()
        {
            return data.GetHashCode();
        }

        internal override void WriteTo(StringBuilder sb)
        {
            WriteString(sb, data);
        }
    }
}
