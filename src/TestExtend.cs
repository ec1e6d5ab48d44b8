/*
 * Logs how upcasts, as-casts and is-checks behave across the three-level Father, Middle and Son
 * hierarchy declared below.
 */
using UnityEngine;

public class TestExtend : MonoBehaviour
{

    void Start()
    {
        var f = new Father();
        var M = new Middle();
        Son s = new Son();

        Middle middle = s;
        Son son = s;
        // son refers to a Son, so this branch always runs and the Middle branch never does.
        if (son != null)
        {
            Debug.Log(son.ToString() + " Son");
        }
        else if (s !=null)
        {
            Debug.Log(middle.ToString() + " Middle");
        }

        // M is a plain Middle, so the as-cast yields null and the Middle branch logs instead.
        Son sm = M as Son;
        Middle midm = M;
        if (sm !=null)
        {
            Debug.Log(sm.ToString());
        }
        else if (midm !=null)
        {
            Debug.Log(midm.ToString());
        }

        // Passes because Son derives from Middle.
        if (s is Middle)
        {
            Debug.Log("Son is Father");
        }

    }

    void Update()
    {

    }
}

class Father
{
    string a = "a";
}
class Middle : Father
{
    string b = "b";
}
class Son : Middle
{
    string c = "b";
}
