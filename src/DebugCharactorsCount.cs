/*
 * Removes its whole game object, label included, as soon as it awakes.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class DebugCharactorsCount : MonoBehaviour
{
    void Awake()
    {
        Destroy(this.gameObject);
    }
}
