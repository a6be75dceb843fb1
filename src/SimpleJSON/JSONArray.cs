/*
 * A JSON array node backed by a list. Reading an index outside the list yields a JSONLazyCreator
 * tied to this array instead of throwing, and writing one appends. String keys are ignored: reads
 * give a lazy creator, and writes or Add append the item. The array prints as compact or indented
 * text, or writes as a binary tag followed by the count and then each child.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace SimpleJSON
{
	public class JSONArray : JSONNode, IEnumerable
	{
		private List<JSONNode> m_List = new List<JSONNode>();
		
		public override JSONNode this[int aIndex]
		{ 
			get 
			{
				if (aIndex<0 || aIndex >= m_List.Count)
					return new JSONLazyCreator(this);
				return m_List[aIndex]; 
			}
			set
			{
				// Writing any out-of-range index appends. For example, setting index 10 on a
				// 2-element array places the value at index 2.
				if (aIndex<0 || aIndex >= m_List.Count)
					m_List.Add(value);
				else
					m_List[aIndex] = value; 
			}
		}
		public override JSONNode this[string aKey]
		{ 
			get{ return new JSONLazyCreator(this);}
			set{ m_List.Add(value); }
		}

		public override int Count
		{
			get { return m_List.Count; }
		}

		public override void Add(string aKey, JSONNode aItem){
			m_List.Add(aItem);
		}

		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_List.Count)
				return null;
			JSONNode tmp = m_List[aIndex];
			m_List.RemoveAt(aIndex);
			return tmp;
		}
		/// <summary>
		/// The given node is returned whether or not it was in the list.
		/// </summary>
		public override JSONNode Remove(JSONNode aNode)
		{
			m_List.Remove(aNode);
			return aNode;
		}

		public override IEnumerable<JSONNode> Childs { 
			get { 
				foreach(JSONNode N in m_List)
					yield return N;
			} 
		}
		public IEnumerator GetEnumerator()
		{ 
			foreach(JSONNode N in m_List)
				yield return N;
		}

		#region implemented abstract members of JSONNode
		
		public override string ToString ()
		{
			string tmp = "[ ";
			foreach (JSONNode N in m_List)
			{
				// "[ " is 2 characters, so the separator is added only before the second and later
				// elements.
				if (tmp.Length > 2)
					tmp += ", ";
				tmp += N.ToString();
			}
			tmp += " ]";
			return tmp;
		}

		public override string ToString (string  aPrefix)
		{
			string tmp = "[ ";
			foreach (JSONNode N in m_List)
			{
				// Before the first element tmp is "[ ", 2 characters. After it the text is longer
				// than 3, so only later elements get ", ".
				if (tmp.Length > 3)
					tmp += ", ";
				tmp += "\n" + aPrefix + "   ";
				tmp += N.ToString(aPrefix+"   ");
			}
			tmp += "\n" + aPrefix + "]";
			return tmp;
		}
		
		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Array);
			// The count is written as a 4-byte int, and then each child writes its own tag and
			// data in order.
			aWriter.Write(m_List.Count);
			for(int i = 0; i < m_List.Count; i++)
				m_List[i].Serialize(aWriter);
		}

		#endregion
	}

}
