/*
 * Static helpers for arrays and lists: in-place shuffling, equality and membership checks,
 * intersection, joining and concatenation. The shuffle methods share the static lastOrder.
 * randomize or randomizeList must run first; randomizeSameOrder or randomizeListSameOrder can then
 * apply the identical permutation to another collection of the same length, keeping parallel
 * collections aligned. Any later shuffle overwrites lastOrder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SelbeRio.Common
{
    public class ArrayUtils
    {
        /// <summary>
        /// For each position i, holds the index swapped with it during the latest randomize or
        /// randomizeList call. The SameOrder methods replay these swaps and throw if it is null or
        /// of a different length.
        /// </summary>
        public static int[] lastOrder;

        public static void randomize<T>(ref T[] arrToRandomize)
        {
            lastOrder = new int[arrToRandomize.Length];
            // Each position swaps with an index drawn from the whole range, including itself, and
            // that index is recorded before the swap.
            for (int i = 0; i < arrToRandomize.Length; i++)
            {
                T temp = arrToRandomize[i];
                int randomIndex = UnityEngine.Random.Range(0, arrToRandomize.Length);
                lastOrder[i] = randomIndex;
                arrToRandomize[i] = arrToRandomize[randomIndex];
                arrToRandomize[randomIndex] = temp;
            }
        }

        public static void randomizeList<T>(ref List<T> listToRandomize)
        {
            lastOrder = new int[listToRandomize.Count];
            for (int i = 0; i < listToRandomize.Count; i++)
            {
                T temp = listToRandomize[i];
                int randomIndex = UnityEngine.Random.Range(0, listToRandomize.Count);
                lastOrder[i] = randomIndex;
                listToRandomize[i] = listToRandomize[randomIndex];
                listToRandomize[randomIndex] = temp;
            }
        }

        public static void randomizeSameOrder<T>(ref T[] arrToRandomize)
        {
            if (lastOrder == null)
            {
                throw new System.Exception("You need to use randomize first to use randomizeSameOrder!");
            }
            if (lastOrder.Length != arrToRandomize.Length)
            {
                throw new System.Exception("The given array needs to be same length as previously randomized array!");
            }
            // Replays the recorded swaps in the same order, so the result matches the first
            // shuffle. For lastOrder {2,0,2}, [a,b,c] becomes [c,b,a] after i=0, [b,c,a] after
            // i=1, and stays [b,c,a] after i=2.
            for (int i = 0; i < arrToRandomize.Length; i++)
            {
                T temp = arrToRandomize[i];
                int randomIndex = lastOrder[i];
                lastOrder[i] = randomIndex;
                arrToRandomize[i] = arrToRandomize[randomIndex];
                arrToRandomize[randomIndex] = temp;
            }
        }

        public static void randomizeListSameOrder<T>(ref List<T> listToRandomize)
        {
            if (lastOrder == null)
            {
                throw new System.Exception("You need to use randomize first to use randomizeListSameOrder!");
            }
            if (lastOrder.Length != listToRandomize.Count)
            {
                throw new System.Exception("The given list needs to be same length as previously randomized list!");
            }
            for (int i = 0; i < listToRandomize.Count; i++)
            {
                T temp = listToRandomize[i];
                int randomIndex = lastOrder[i];
                lastOrder[i] = randomIndex;
                listToRandomize[i] = listToRandomize[randomIndex];
                listToRandomize[randomIndex] = temp;
            }
        }

        public static void printArray<T>(T[] arrToPrint)
        {
            Debug.Log(ArrayToString<T>(arrToPrint));
        }

        public static void printList<T>(List<T> arrToPrint)
        {
            Debug.Log(ArrayToString<T>(arrToPrint.ToArray()));
        }

        /// <summary>
        /// Checks only that the lengths match and that each element of array1 occurs somewhere in
        /// array2, ignoring order and counts, so [a,a,b] against [a,b,b] returns true.
        /// </summary>
        public static bool compareArrays<T>(T[] array1, T[] array2)
        {
            if (array1.Length == array2.Length)
            {
                for (int i = 0; i < array1.Length; i++)
                {
                    if (Array.IndexOf(array2, array1[i]) == -1)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares element by element with the default comparer, so both the same length and the
        /// same order are required.
        /// </summary>
        public static bool compareOrderedArrays<T>(T[] array1, T[] array2)
        {
            if (array1.Length == array2.Length)
            {
                for (int i = 0; i < array1.Length; i++)
                {
                    if (!EqualityComparer<T>.Default.Equals(array1[i], array2[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps array1's order and its repeats, so [x,x,y] with [x] gives [x,x].
        /// </summary>
        public static List<T> getCommonElements<T>(T[] array1, T[] array2)
        {
            List<T> commonItems = new List<T>();

            for (int i = 0; i < array1.Length; i++)
            {
                if (Array.IndexOf(array2, array1[i]) != -1)
                {
                    commonItems.Add(array1[i]);
                }
            }

            return commonItems;
        }

        public static string ArrayToString<T>(T[] array)
        {
            return ArrayToString<T>(array, ",");
        }

        public static string ArrayToString<T>(T[] array, string separator)
        {
            string[] strArr = new string[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                // ToString is called on each element, so every element must be non-null.
                strArr[i] = array[i].ToString();
            }
            return String.Join(separator, strArr);
        }

        /// <summary>
        /// Compares every pair with the default comparer and stops at the first equal pair; arrays
        /// of length 0 or 1 return false.
        /// </summary>
        public static bool hasDuplicates<T>(T[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                for (int k = i + 1; k < array.Length; k++)
                {
                    if (i != k && EqualityComparer<T>.Default.Equals(array[i], array[k]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The result holds array1's elements followed by array2's.
        /// </summary>
        public static T[] Concat<T>(T[] array1, T[] array2)
        {
            List<T> list = new List<T>();
            list.AddRange(array1.ToList());
            list.AddRange(array2.ToList());
            return list.ToArray();
        }
    }
}
