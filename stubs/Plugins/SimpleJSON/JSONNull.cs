// Stands in for the SimpleJSON plug-in: a JSON null, which equals null.
using System.Text;

namespace SimpleJSON
{
    public class JSONNull : JSONNode
    {
        public override string Value
        {
            get { return "null"; }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append("null");
        }
    }
}
