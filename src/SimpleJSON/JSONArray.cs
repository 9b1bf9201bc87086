/*
 * An ordered list node of the JSON tree, backed by m_List. Reads never throw: an out-of-range
 * index or any string key returns a JSONLazyCreator tied to this array. Out-of-range writes
 * append, and keys are ignored, so Add and string-keyed sets also append. ToString gives text
 * output, while Serialize writes a tag, the count, and then each child in order.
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
              if (aIndex < 0 || aIndex >= m_List.Count)
                  return new JSONLazyCreator(this);
              return m_List[aIndex];
              }
          set
          {
              // Writing index 5 on a two-element list appends the value at index 2.
              if (aIndex < 0 || aIndex >= m_List.Count)
                  m_List.Add(value);
              else
                  m_List[aIndex] = value;
          }
      }

      public override JSONNode this[string aKey]
      {
          get { return new JSONLazyCreator(this); }
          set { m_List.Add(value); }
      }

      public override int Count
      {
          get { return m_List.Count; }
      }

      public override void Add(string aKey, JSONNode aItem)
      {
          m_List.Add(aItem);
      }

      public override JSONNode Remove(int aIndex)
      {
          // An out-of-range index returns null and leaves the list unchanged.
          if (aIndex < 0 || aIndex >= m_List.Count)
              return null;
          JSONNode tmp = m_List[aIndex];
          m_List.RemoveAt(aIndex);
          return tmp;
      }

      public override JSONNode Remove(JSONNode aNode)
      {
          // Removes only the first equal entry and returns the argument whether or not it was
          // found.
          m_List.Remove(aNode);
          return aNode;
      }

      public override IEnumerable<JSONNode> Childs
      {
          get
          {
              foreach(JSONNode N in m_List)
                  yield return N;
          }
      }


      public IEnumerator GetEnumerator()
      {
          foreach(JSONNode N in m_List)
              yield return N;
      }

      public override string ToString()
      {
          string result = "[ ";
          foreach(JSONNode N in m_List)
          {
              // Length above 2 means an item follows "[ ", so separators fall only between items:
              // "[ 1, 2 ]".
              if (result.Length > 2)
                  result += ", ";
              result += N.ToString();
          }
          result += " ]";
          return result;
      }
      public override string ToString(string aPrefix)
      {
          string result = "[ ";
          foreach(JSONNode N in m_List)
          {
              if (result.Length > 3)
                  result += ", ";
              result += "\n" + aPrefix + "   ";
              result += N.ToString(aPrefix+"   ");
          }
          result += "\n" + aPrefix + "]";
          return result;
      }

      public override void Serialize (System.IO.BinaryWriter aWriter)
      {
          aWriter.Write((byte)JSONBinaryTag.Array);
          // BinaryWriter writes the count as a four-byte int, and the children follow.
          aWriter.Write(m_List.Count);
          for (int i = 0; i < m_List.Count; i++)
          {
              m_List[i].Serialize(aWriter);
          }
      }
  }
}
