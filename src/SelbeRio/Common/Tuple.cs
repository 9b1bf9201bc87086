/*
 * Mutable pair of two independently typed values, set by the constructor and held in public
 * fields.
 */
using System;
using System.Linq.Expressions;
using UnityEngine;

namespace SelbeRio.Common
{
    // A simple pair of two values
    public class Tuple<T1, T2>
    {
        public T1 First;
        public T2 Second;

        public Tuple(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }
    }
}
