/*
 * Logs which NGUI click event the object received, single or double.
 */
using UnityEngine;

public class NGUIDoubleClickTest : MonoBehaviour
{

    void OnClick()
    {
        print("Click");
    }

    void OnDoubleClick()
    {
        print("DoubleClick");
    }
}
