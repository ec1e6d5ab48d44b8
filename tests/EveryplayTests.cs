/*
 * Checks that a round is recorded, that the share and show buttons act only once a recording has
 * ended or alert when the setting is off, and that a low-memory device gets EveryplayNone. The
 * constructor clears Everyplay's recorded state and nulls the manager instance, so each test
 * chooses its implementation afresh.
 */
using UnityEngine;
using Xunit;

public class EveryplayTests : World
{
	public EveryplayTests()
	{
		Everyplay.StandInReset();
		EveryplayManager.Instance = null;
	}

	static void Click<T>() where T : MonoBehaviour
	{
		new GameObject(typeof(T).Name).AddComponent<T>().SendMessage("OnClick");
	}

	[Fact]
	public void Everyplay_RecordsTheRoundAndItsButtonsShareAndShow()
	{
		GamingManager gm = Stage.Build(GameMap.Map01);
		gm.timeLimit = 1f;
		EngineHost.Run(0.5f);
		Assert.True(Everyplay.IsRecording());
		EngineHost.Pause(true);
		Assert.True(Everyplay.IsPaused());
		EngineHost.Pause(false);
		Click<EveryplayShareButton>();
		// Sharing while the round is still recording shows nothing.
		Assert.Empty(Everyplay.StandInShown);

		// Five seconds pass the 1 s time limit, so recording has stopped, and share and then show
		// each add one entry.
		EngineHost.Run(5f);
		Assert.False(Everyplay.IsRecording());
		Click<EveryplayShareButton>();
		Click<EveryplayShowButton>();
		Assert.Equal(new[] { "sharing", "" }, Everyplay.StandInShown);
	}

	[Fact]
	public void ShareButton_AlertsWhenEveryplayIsOff()
	{
		UIMessage message = Messages();
		GameController.EnableEveryplay = false;
		Click<EveryplayShareButton>();
		Assert.Equal(Localization.Get("msg-everyplay-disabled"), message.AlertLabel.text);
		Assert.Empty(Everyplay.StandInShown);
	}

	[Fact]
	public void LowMemoryDevice_GetsEveryplayNoneAndTheSettingOff()
	{
		EngineHost.SystemMemorySize = 100;
		Assert.IsType<EveryplayNone>(EveryplayManager.Instance);
		Assert.False(GameController.EnableEveryplay);
		EveryplayManager.StartRecording();
		Assert.False(Everyplay.IsRecording());
	}
}
