/*
 * Sorts the closed range [low, high] of a list in place. It splits the range around the value of
 * its middle element, using Hoare partitioning, and then recurses into the two sides. The caller's
 * compare sets the order, and a negative result means the first argument goes first.
 */
using System;
using System.Collections.Generic;

namespace BrinoRel.IFSprite
{
    /// <summary>
    /// 快速排序
    /// </summary>
    public static class QuickSort
    {
        /// <summary>
        /// 对list的[low, high]区间原地排序, compare小于0的排在前面; 区间为空时不做处理
        /// </summary>
        public static void Quick_Sort<T>(List<T> list, int low, int high, Func<T, T, int> compare)
        {
            if (low >= high)
            {
                return;
            }
            // The pivot value is copied before any swaps, so the value it points at cannot change
            // while elements move.
            T pivot = list[(low + high) / 2];
            int i = low;
            int j = high;
            while (i <= j)
            {
                // Both scans stop on elements equal to the pivot, which keeps i and j inside the
                // range.
                while (compare(list[i], pivot) < 0)
                {
                    i++;
                }
                while (compare(list[j], pivot) > 0)
                {
                    j--;
                }
                if (i <= j)
                {
                    T temp = list[i];
                    list[i] = list[j];
                    list[j] = temp;
                    i++;
                    j--;
                }
            }
            // After the loop j < i. For example, sorting [3,1,2] gives [1,2,3] with j=0 and i=2.
            Quick_Sort(list, low, j, compare);
            Quick_Sort(list, i, high, compare);
        }
    }
}
