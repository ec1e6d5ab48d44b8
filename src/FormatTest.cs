/*
 * On start, logs one composite formatted string to the Unity console.
 */
using UnityEngine;

public class FormatTest : MonoBehaviour
{

    void Start()
    {
        Debug.Log(string.Format("123{0}aa{1}",123,666,7777));
    }

    void Update()
    {

    }
}
