/*
 * Serializable wrapper around one flat array that exposes Length, an indexer and enumeration in
 * index order. Reading an out-of-range index rethrows with the index appended, so index 5 on a
 * length-3 instance ends its message with "(5)"; writing out of range throws the runtime's
 * exception unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace SelbeRio.Common
{
    [System.Serializable]
    public class MultiDimensionalArray<T> : IEnumerable
    {
        public T[] elements;
        public MultiDimensionalArray(int size)
        {
            elements = new T[size];
        }
        public int Length
        {
            get { return elements.Length; }
        }
        public T this[int index]
        {
            get
            {
                try
                {
                    return elements[index];
                }
                catch (IndexOutOfRangeException e)
                {
                    throw new IndexOutOfRangeException(e.Message + "(" + index.ToString() + ")");
                }
            }
            set
            {
                elements[index] = value;
            }
        }
        public IEnumerator GetEnumerator()
        {
            for (int j = 0; j < Length; j++)
                yield return this[j];
        }
    }
}
