/*
 * When clicked, asks EveryplayManager to show Everyplay at the path set in the inspector.
 */
using UnityEngine;

public class EveryplayShowButton : MonoBehaviour {
	[SerializeField]
	private string path;

	void OnClick ()
	{
		EveryplayManager.Show (path);
	}
}
