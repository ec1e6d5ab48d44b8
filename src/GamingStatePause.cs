using Prime31.StateKit;

/// <summary>
/// The round is not being played: before it starts, or paused. Spawning and the round's clock
/// wait; a started recording pauses.
/// </summary>
public class GamingStatePause : SKState<GamingManager>
{
	public override void begin()
	{
		if (_context.RoundStarted)
		{
			EveryplayManager.PauseRecording(true);
		}
	}
}
