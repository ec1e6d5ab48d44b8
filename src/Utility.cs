using System;
using System.Collections.Generic;

public static class Utility
{
	/// <summary>
	/// Sorts list[left..right] in place, ascending; both bounds are inclusive.
	/// </summary>
	public static void QuickSort<T>(IList<T> list, int left, int right) where T : IComparable<T>
	{
		while (left < right)
		{
			T pivot = list[left + (right - left) / 2];
			int i = left;
			int j = right;
			while (i <= j)
			{
				while (list[i].CompareTo(pivot) < 0)
				{
					i++;
				}
				while (list[j].CompareTo(pivot) > 0)
				{
					j--;
				}
				if (i <= j)
				{
					T tmp = list[i];
					list[i] = list[j];
					list[j] = tmp;
					i++;
					j--;
				}
			}
			// Recurse into the smaller part and loop on the larger, so the depth stays small.
			if (j - left < right - i)
			{
				QuickSort(list, left, j);
				left = i;
			}
			else
			{
				QuickSort(list, i, right);
				right = j;
			}
		}
	}
}
