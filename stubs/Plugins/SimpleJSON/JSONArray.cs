// Stands in for the SimpleJSON plug-in: a JSON array.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        List<JSONNode> items = new List<JSONNode>();

        /// <summary>
        /// An index past the end reads as a missing node; writing there appends.
        /// </summary>
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex >= 0 && aIndex < items.Count)
                {
                    return items[aIndex];
                }
                return new JSONLazy(this, null);
            }
            set
            {
                if (aIndex >= 0 && aIndex < items.Count)
                {
                    items[aIndex] = value ?? new JSONNull();
                }
                else
                {
                    Add(value);
                }
            }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override void Add(JSONNode aItem)
        {
            items.Add(aItem ?? new JSONNull());
        }

        /// <summary>
        /// An array keeps no keys: the item is appended.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            Add(aItem);
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                items[i].WriteTo(sb);
            }
            sb.Append(']');
        }
    }
}
