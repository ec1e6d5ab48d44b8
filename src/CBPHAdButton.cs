/*
 * On click, shows the ad for the placement chosen in the Inspector.
 */
using UnityEngine;

public class CBPHAdButton : MonoBehaviour {

	[SerializeField]
	ADPlaceMent place;

	void OnClick() {
		CBPHAdManager.ShowAd(place);
	}
}
