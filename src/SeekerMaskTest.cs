using UnityEngine;

/// <summary>
/// Start and Update also run in the editor, but both are empty.
/// </summary>
[ExecuteInEditMode]
public class SeekerMaskTest : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
