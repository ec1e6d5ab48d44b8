/*
 * On click, asks the shared SocialController to show the achievements screen.
 */
using UnityEngine;

public class AchievementButton : MonoBehaviour {

	void OnClick(){
		Singleton<SocialController>.Instance.ShowAchievementUI();
	}

}
