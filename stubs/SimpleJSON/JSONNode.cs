// Stand-in for the rest of the old single-file SimpleJSON library that src/SimpleJSON/JSONArray.cs
// belongs to: the JSONNode base with the members JSONArray overrides (a plain node holds nothing),
// the lazy creator an out-of-range read returns, and the binary tags.
using System.Collections.Generic;

namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1
    }

    public class JSONNode
    {
        public virtual JSONNode this[int aIndex]
        {
            get { return null; }
            set { }
        }

        public virtual JSONNode this[string aKey]
        {
            get { return null; }
            set { }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        public virtual JSONNode Remove(JSONNode aNode)
        {
            return aNode;
        }

        public virtual IEnumerable<JSONNode> Childs
        {
            get { yield break; }
        }

        public override string ToString()
        {
            return "JSONNode";
        }

        public virtual string ToString(string aPrefix)
        {
            return "JSONNode";
        }

        public virtual void Serialize(System.IO.BinaryWriter aWriter)
        {
        }
    }

    /// <summary>
    /// What a read past the end gives: a node standing for one not made yet, equal to null. A write
    /// through it makes that node an array holding what is written and adds it to the node read.
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
        }

        public override JSONNode this[int aIndex]
        {
            set { Add(null, value); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            JSONArray tmp = new JSONArray();
            tmp.Add(aKey, aItem);
            m_Node.Add(null, tmp);
        }

        public override bool Equals(object obj)
        {
            return obj == null || ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override string ToString()
        {
            return "";
        }

        public override string ToString(string aPrefix)
        {
            return "";
        }
    }
}
