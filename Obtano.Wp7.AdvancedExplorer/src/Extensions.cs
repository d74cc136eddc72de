/*
 * Keeps a list ordered by a comparison. SortOne moves the list's last element to its sorted place,
 * and FindSortedIndex finds that place with a binary search over the other elements.
 */
namespace Obtano.Wp7.AdvancedExplorer
{
	using System.Collections.Generic;

	public static class Extensions
	{
        public static void SortOne<T>(this IList<T> values, System.Comparison<T> comparison)
        {
            // The list must be non-empty, and every element before the last must already be
            // sorted; an empty list gives index -1.
            var lastIndex = values.Count - 1;
            var item = values[lastIndex];
            values.RemoveAt(lastIndex);
            var sortedIndex = FindSortedIndex(values, item, comparison);
            values.Insert(sortedIndex, item);
        }

        public static int FindSortedIndex<T>(this IList<T> values, T item, System.Comparison<T> comparison)
        {
            int min = 0, max = values.Count;
            while (min != max)
            {
                var idx = (max + min) / 2;
                var c = comparison(item, values[idx]);
                if (c > 0)
                {
                    // Because min only moves up to idx and never past it, a range one wide would
                    // loop forever, so it returns here. For example, with item 5 in [1,3], idx is
                    // 1 and min becomes 1, then idx is 1 again and the method returns 2.
                    if(max == min + 1)
                    {
                        return max;
                    }
                    min = idx;
                } 
                else if (c < 0)
                {
                    max = idx;
                }
                else
                {
                    // On an equal element, the item is inserted just before that match.
                    return idx;
                }
            }
            return max;
        }
	}
}
