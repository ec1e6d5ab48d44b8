/// <summary>
/// The main menu, where login leads; play goes on to the map.
/// </summary>
public class MainMenuUIState : UIState
{
	public void OnPlayButtonClicked()
	{
		if (isActived)
		{
			_machine.changeState<MapUIState>(true);
		}
	}
}
