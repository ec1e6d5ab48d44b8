using Prime31.StateKit;

/// <summary>
/// The won round's cut scene: play stops, and after the manager's cut scene time the victory
/// follows.
/// </summary>
public class GamingStateVictoryCutScene : SKState<GamingManager>
{
	float elapsed;

	public override void begin()
	{
		elapsed = 0f;
	}

	public override void update(float deltaTime)
	{
		elapsed += deltaTime;
		if (elapsed >= _context.victoryCutSceneDuration)
		{
			_machine.changeState<GamingStateVictory>();
		}
	}
}
