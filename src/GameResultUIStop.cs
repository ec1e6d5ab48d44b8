/// <summary>
/// Result state with no behaviour of its own; update does nothing.
/// </summary>
internal class GameResultUIStop : Prime31.StateKit.SKState<GameOverUIState>
{
	public override void update(float deltaTime)
	{
	}
}
