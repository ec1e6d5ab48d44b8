/*
 * Boots the game through Start.Boot and runs three seconds of frames. It checks that the store,
 * the timer host, the missions and the sign-in are up and that no exception was raised.
 */
using IAP;
using UnityEngine;
using Xunit;

public class StartTests : World
{
	[Fact]
	public void Start_BootsTheManagersAndRunsFrames()
	{
		global::Start.Boot();
		EngineHost.Run(3f);

		Assert.True(Time.frameCount >= 90);
		Assert.True(IAPInitialize.IsReady);
		Assert.Equal(5, IAPInitialize.visible.Count);
		Assert.Single(IAPInitialize.invisible);
		Assert.NotNull(Object.FindObjectOfType<InitCoroutine>());
		Assert.NotNull(MissionManager.Instance);
		Assert.True(Social.localUser.authenticated);
		Assert.Empty(EngineHost.Exceptions);
	}
}
