// Stands in for the SimpleJSON plug-in: what reading a missing key or index gives; it equals null until something is written through it.
using System.Text;

namespace SimpleJSON
{
    internal class JSONLazy : JSONNode
    {
        JSONNode owner;
        string key;
        JSONNode made;

        internal JSONLazy(JSONNode owner, string key)
        {
            if (owner is JSONObject || owner is JSONArray || owner is JSONLazy)
            {
                this.owner = owner;
            }
            this.key = key;
        }

        T Make<T>(T node) where T : JSONNode
        {
            if (owner != null)
            {
                if (key == null)
                {
                    owner.Add(node);
                }
                else
                {
                    owner.Add(key, node);
                }
            }
            made = node;
            return node;
        }

        JSONNode MadeObject()
        {
            return made ?? Make(new JSONObject());
        }

        JSONNode MadeArray()
        {
            return made ?? Make(new JSONArray());
        }

        public override JSONNode this[string aKey]
        {
            get { return made != null ? made[aKey] : new JSONLazy(this, aKey); }
            set { MadeObject()[aKey] = value; }
        }

        public override JSONNode this[int aIndex]
        {
            get { return made != null ? made[aIndex] : new JSONLazy(this, null); }
            set { MadeArray()[aIndex] = value; }
        }

        public override int Count
        {
            get { return made != null ? made.Count : 0; }
        }

        public override string Value
        {
            get { return made != null ? made.Value : ""; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            MadeObject().Add(aKey, aItem);
        }

        public override void Add(JSONNode aItem)
        {
            MadeArray().Add(aItem);
        }

        public override JSONArray AsArray
        {
            get { return made != null ? made as JSONArray : Make(new JSONArray()); }
        }

        public override JSONObject AsObject
        {
            get { return made != null ? made as JSONObject : Make(new JSONObject()); }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            // A lazy node that was never written appends nothing in this stub, whereas the
            // library's lazy node writes null.
            if (made != null)
            {
                made.WriteTo(sb);
            }
        }
    }
}
