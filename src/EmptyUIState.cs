/// <summary>
/// UI state whose initialization and begin/end animations all do nothing.
/// </summary>
public class EmptyUIState : UIState
{
	public override void onInitialized()
	{
	}

	protected override void BeginAnimation()
	{
	}

	protected override void EndAnimation()
	{
	}
}
