/*
 * Prints from the renderer callbacks that fire when the object is rendered or becomes visible.
 */
using UnityEngine;

public class TestMono : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {
    }

    void OnWillRenderObject()
    {
        print("OnWillRenderObject");
    }

    void OnBecameVisible()
    {
        print("OnBecameVisible");
    }
}
