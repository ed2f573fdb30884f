// Stands in for the SimpleJSON plug-in: a JSON true or false.
using System.Text;

namespace SimpleJSON
{
    public class JSONBool : JSONNode
    {
        bool data;

        public JSONBool(bool aData)
        {
            data = aData;
        }

        public override string Value
        {
            get { return data ? "true" : "false"; }
        }

        public override bool AsBool
        {
            get { return data; }
        }

        public override double AsDouble
        {
            get { return data ? 1.0 : 0.0; }
        }

        public override bool Equals(object obj)
        {
            if (obj is bool)
            {
                return (bool)obj == data;
            }
            // A string "true" or "false" also matches here, while the library's JSONBool compares
            // only with bool values.
            if (obj is string)
            {
                return Value == (string)obj;
            }
            JSONBool other = obj as JSONBool;
            return other != null && other.data == data;
        }

        public override int GetHashCode()
        {
            return data.GetHashCode();
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append(Value);
        }
    }
}
