using Prime31.StateKit;

/// <summary>
/// The round is played: its clock runs (unless frozen), and each frame the end is checked: a loss
/// (lives gone, defence building fallen) goes to GamingStateLose, a win to the victory cut scene.
/// </summary>
public class GamingStatePlaying : SKState<GamingManager>
{
	public override void begin()
	{
		_context.OnPlayingBegin();
	}

	public override void reason()
	{
		if (_context.IsLost)
		{
			_machine.changeState<GamingStateLose>();
		}
		else if (_context.IsWon)
		{
			_machine.changeState<GamingStateVictoryCutScene>();
		}
	}

	public override void update(float deltaTime)
	{
		if (!GamingManager.IsFrozen)
		{
			_context.PlayTime += deltaTime;
		}
	}
}
