/*
 * Keeps one persistent social-platform object that activates Play Games, signs in on start and on
 * resume, and reports scores and achievements. Public calls go through Authenticated, which runs
 * the action at once when signed in. Otherwise reports are dropped, while the two UI calls sign in
 * first and run only on success.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class SocialController: MonoBehaviour {
	

	void Awake() {
		SocialController other = Singleton<SocialController>.Instance;
		// Any copy other than the one Singleton returns destroys its GameObject and skips Init, so
		// activation runs only in the surviving copy.
		if( other != this  ) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		Init();
	}

	void Start () {
		AuthenticateUser();
	}

	void OnApplicationPause(bool isPause){
		if (!isPause) {
			// Reflects sign-in again on resume only when already authenticated, so a signed-out
			// user is not prompted here.
			Authenticated(AuthenticateUser);
		}
	}

	void AuthenticateUser() {
		AuthenticateUser (null);
	}

	void AuthenticateUser(Action onComplete) {
		if (Social.localUser != null) {
			Social.localUser.Authenticate( success => {
				if (!success) {
					Debug.LogError ("Failed to authenticate");
				}else if( onComplete != null) {
					onComplete();
				}
			});
		}
	}

	void Init() {
		PlayGamesPlatform.Activate();
	}

	public void ReportLeaderBoardScores(string id, long value) {
		Authenticated( () => { Social.ReportScore(value, id, success => { Debug.Log (success ? "Reported score successfully" : "Failed to report score");} );});
	}

	public void ReportAchievementCompleted(string id) {
		Authenticated( () => {
			// Progress of 100 marks the achievement as fully completed.
			Social.ReportProgress(id, 100, result => {
				if (result) {
					Debug.Log ("Report Achievement Success");
				} else {
					Debug.LogError ("Report Achievement Failed");	
				}
			});
		});
	}

	public void ShowLeaderBoardUI() {
		Authenticated(Social.ShowLeaderboardUI, true);
	}

	public void ShowAchievementUI() {
		Authenticated(Social.ShowAchievementsUI, true);
	}

	private bool Authenticated(Action action) {
		return Authenticated(action, false);
	}

	private bool Authenticated(Action action, bool reSignIn) {
		Action processAction = ()=>  {
			if (action != null ) {
				action();
			}
		};
		if (Social.localUser.authenticated) {
			processAction();
		} else if (reSignIn) {
			AuthenticateUser(processAction);
		}
		// Read after the call, so when a re-sign-in is still pending this returns false.
		return Social.localUser.authenticated;
	}

}
