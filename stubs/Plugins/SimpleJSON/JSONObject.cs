// Stands in for the SimpleJSON plug-in: a JSON object, its keys kept in the order they were added.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    public class JSONObject : JSONNode
    {
        OrderedDictionary<string, JSONNode> items = new OrderedDictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                if (aKey != null && items.TryGetValue(aKey, out node))
                {
                    return node;
                }
                return new JSONLazy(this, aKey);
            }
            set { Add(aKey, value); }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Adds the key, or replaces its value when it is already there.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            items[aKey] = aItem ?? new JSONNull();
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('{');
            bool first = true;
            foreach (KeyValuePair<string, JSONNode> pair in items)
            {
                if (!first)
                {
                    sb.Append(',');
                }
                first = false;
                WriteString(sb, pair.Key);
                sb.Append(':');
                pair.Value.WriteTo(sb);
            }
            sb.Append('}');
        }
    }
}
