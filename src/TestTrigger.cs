/*
 * Prints when a collider enters or exits this trigger, and on each physics step while one stays
 * inside.
 */
using UnityEngine;

public class TestTrigger : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerStay()
    {
        print(1);
    }
    void OnTriggerEnter(Collider other)
    {
        print("enter");
    }

    void OnTriggerExit(Collider other)
    {
        print("exit");
    }
}
