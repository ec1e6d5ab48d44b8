using Prime31.StateKit;

/// <summary>
/// The round is lost: the results screen opens (a revive may bring play back).
/// </summary>
public class GamingStateLose : SKState<GamingManager>
{
	public override void begin()
	{
		_context.OnRoundOver(false);
	}
}
