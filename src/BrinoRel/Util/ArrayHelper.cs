/*
 * List helpers that find, replace, append or remove the first entry matching a predicate, skipping
 * null entries. An in-place shuffle uses one shared random generator.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BrinoRel.Util
{
    public class ArrayHelper
    {
        public static readonly System.Random RANDOM = new System.Random();

        /// <summary>
        /// Returns true only when the item was appended. Replacing the first match returns false,
        /// and so does a null list or predicate, so false can mean either outcome.
        /// </summary>
        public static bool PutItemToArray<T>(T item, ref List<T> arr, Func<T, bool> eqcb)
        {
            if (arr == null || eqcb == null)
            {
                return false;
            }
            int c = arr.Count;
            for (int i = 0; i < c; i++)
            {
                if (arr[i] != null && eqcb(arr[i]))
                {
                    arr[i] = item;
                    return false;
                }
            }
            arr.Add(item);
            return true;
        }

        public static T GetItemFromArray<T>(List<T> arr, Func<T, bool> eqcb) where T : class
        {
            if (arr == null || arr.Count < 1 || eqcb == null)
            {
                return null;
            }
            int c = arr.Count;
            for (int i = 0; i < c; i++)
            {
                if (arr[i] != null && eqcb(arr[i]))
                {
                    return arr[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Removes only the first match; returning right after RemoveAt also avoids indexing past
        /// the shortened list.
        /// </summary>
        public static bool RemoveItemFromArray<T>(ref List<T> arr, Func<T, bool> eqcb) where T : class
        {
            if (arr == null || arr.Count < 1 || eqcb == null)
            {
                return false;
            }
            int c = arr.Count;
            for (int i = 0; i < c; i++)
            {
                if (arr[i] != null && eqcb(arr[i]))
                {
                    arr.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fisher–Yates shuffle: j is drawn from i up to c−1 inclusive, so an element may stay
        /// where it is. With three items, position 0 swaps with index 0, 1 or 2.
        /// </summary>
        public static void RandomList<T>(ref List<T> arr)
        {
            int c = arr.Count;
            for (int i = 0; i < c; i++)
            {
                int j = RANDOM.Next(i, c);
                T temp = arr[i];
                arr[i] = arr[j];
                arr[j] = temp;
            }
        }

    }
}
