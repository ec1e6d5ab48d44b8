/*
 * On start, sorts a fixed array over its whole index range, 0 to Length - 1, then logs each
 * element.
 */
using UnityEngine;

public class TestSort : MonoBehaviour
{
    void Start()
    {
        int[] array = { 1, 6, 2, 7, 33, 3, 5, 4, 90, 532, 55, 6 };
        Utility.QuickSort(array, 0, array.Length - 1);
        foreach (int item in array)
        {
            Debug.Log(item);
        }
    }
}
