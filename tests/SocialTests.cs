/*
 * Checks how SocialController signs in and reports through PlayGamesPlatform, whose recorded calls
 * the tests inspect. A start that signs in passes scores, achievements and screen requests
 * through. A start whose sign-in failed sends no reports, and a pause and resume do not retry the
 * sign-in, while opening a screen signs in first. The constructor signs out and empties the
 * recorded lists, so each test sees only its own calls.
 */
using System;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SocialTests : World
{
	public SocialTests()
	{
		PlayGamesPlatform.Instance.SignOut();
		PlayGamesPlatform.StandInSignInSucceeds = true;
		PlayGamesPlatform.ReportedScores.Clear();
		PlayGamesPlatform.ReportedProgress.Clear();
		PlayGamesPlatform.ShownUIs.Clear();
	}

	[Fact]
	public void GooglePlay_SignsInAtStartAndReports()
	{
		SocialController social = Singleton<SocialController>.Instance;
		// The sign-in is attempted during the controller's first frame, so authentication can only
		// be checked after this step.
		EngineHost.Step(0.1f);

		social.ReportLeaderBoardScores("board", 42);
		social.ReportAchievementCompleted("ach");
		new GameObject("button").AddComponent<AchievementButton>().SendMessage("OnClick");

		Assert.True(Social.localUser.authenticated);
		Assert.Equal(new[] { new System.Collections.Generic.KeyValuePair<string, long>("board", 42) }, PlayGamesPlatform.ReportedScores);
		// A completed achievement reaches the platform as progress 100.
		Assert.Equal(100, PlayGamesPlatform.ReportedProgress[0].Value);
		Assert.Single(PlayGamesPlatform.ShownUIs);
	}

	/// <summary>The game started while its sign-in failed; later sign-ins succeed.</summary>
	static SocialController StartSignedOut()
	{
		// This must be false before Instance is first read and the first frame is stepped, so the
		// start-up sign-in fails. It is set back to true afterwards, so a later sign-in would
		// succeed; an unauthenticated user then shows that none was attempted.
		PlayGamesPlatform.StandInSignInSucceeds = false;
		SocialController social = Singleton<SocialController>.Instance;
		EngineHost.Step(0.1f);
		PlayGamesPlatform.StandInSignInSucceeds = true;
		return social;
	}

	[Fact]
	public void SignedOut_ReportsAreNotSentAndResumeDoesNotSignIn()
	{
		SocialController social = StartSignedOut();

		social.ReportLeaderBoardScores("board", 42);
		EngineHost.Pause(true);
		EngineHost.Pause(false);

		Assert.False(Social.localUser.authenticated);
		Assert.Empty(PlayGamesPlatform.ReportedScores);
	}

	[Fact]
	public void ShowScreens_SignInFirstWhenAsked()
	{
		SocialController social = StartSignedOut();

		social.ShowLeaderBoardUI();

		Assert.True(Social.localUser.authenticated);
		Assert.Single(PlayGamesPlatform.ShownUIs);
	}

	[Fact]
	public void NoopProxy_AnswersNull()
	{
		Type proxy = typeof(SocialController).Assembly.GetType("GooglePlayGames.Android.NoopProxy");
		// The proxy type is looked up by name in the game's assembly and built through its
		// non-public constructor with a listener interface name.
		var noop = (AndroidJavaProxy)Activator.CreateInstance(proxy, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { "com.example.Listener" }, null);
		Assert.Null(noop.Invoke("onEvent", new object[0]));
	}
}
