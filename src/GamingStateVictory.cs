using Prime31.StateKit;

/// <summary>
/// The round is won: survivors saved are reported and the results screen opens.
/// </summary>
public class GamingStateVictory : SKState<GamingManager>
{
	public override void begin()
	{
		_context.OnRoundOver(true);
	}
}
