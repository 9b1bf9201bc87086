using System;
using UnityEngine;

namespace SelbeRio.Common
{
    /// <summary>
    /// JsonUtility cannot serialize a bare top-level array, so the array is wrapped in an object.
    /// </summary>
    [Serializable]
    public class ArrayWrapper<T>   // required for Unity serialization
    {
        [SerializeField]
        public T[] Items;     // whatever type user wants to store
    }
}
