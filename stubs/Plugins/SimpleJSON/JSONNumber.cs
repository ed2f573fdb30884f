// Stands in for the SimpleJSON plug-in: a JSON number.
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public class JSONNumber : JSONNode
    {
        double data;

        public JSONNumber(double aData)
        {
            data = aData;
        }

        /// <summary>
        /// Whole numbers are written without a decimal point or exponent.
        /// </summary>
        public override string Value
        {
            get
            {
                if (data == System.Math.Floor(data) && System.Math.Abs(data) < 1e17)
                {
                    return ((long)data).ToString(CultureInfo.InvariantCulture);
                }
                return data.ToString("R", CultureInfo.InvariantCulture);
            }
        }

        public override double AsDouble
        {
            get { return data; }
        }

        public override int AsInt
        {
            get { return (int)data; }
        }

        public override long AsLong
        {
            get { return (long)data; }
        }

        public override bool AsBool
        {
            get { return data != 0.0; }
        }

        public override bool Equals(object obj)
        {
            // A string equal to the number's written form matches here, so a node holding 5 equals
            // "5"; the library's JSONNumber compares with no strings.
            if (obj is string)
            {
                return Value == (string)obj;
            }
            JSONNumber other = obj as JSONNumber;
            if (other != null)
            {
                return other.data == data;
            }
            if (obj is int || obj is long || obj is float || obj is double)
            {
                return System.Convert.ToDouble(obj, CultureInfo.InvariantCulture) == data;
            }
            return false;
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
