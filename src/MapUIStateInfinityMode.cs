using Prime31.StateKit;
using UnityEngine;
/// <summary>
/// Map UI state that shows the infinity widget while active and hides it both on initialization and
/// on exit.
/// </summary>
public class MapUIStateInfinityMode : SKState<MapUIState>
{
	public override void onInitialized()
	{
		Hide();
	}

	public override void begin()
	{
		Show();
	}

	public override void update(float deltaTime)
	{
	}

	public override void end()
	{
		Hide();
	}

	private void Show()
	{
		_context.infinityWidget.cachedGameObject.SetActive(true);
	}

	private void Hide()
	{
		_context.infinityWidget.cachedGameObject.SetActive(false);
	}
}
