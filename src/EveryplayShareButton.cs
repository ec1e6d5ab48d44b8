/*
 * When clicked, opens the Everyplay sharing modal if Everyplay is enabled, otherwise shows an
 * alert.
 */
using UnityEngine;

public class EveryplayShareButton : MonoBehaviour {
    private UISprite sprite;
	
	void OnClick ()
	{
		if (GameController.EnableEveryplay)
			EveryplayManager.ShowSharingModal ();
		else
			UIMessage.ShowAlert ("msg-everyplay-disabled", null, false);
	}
}
