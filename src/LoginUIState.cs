/*
 * UI state that, once begun, immediately switches its state machine to the main menu state.
 */
using UnityEngine;

public class LoginUIState : UIState {

	public GameObject FreeButton;
	public GameObject FBButton;

	public UIInput input;

	void ChangePanel() {
		_machine.changeState<MainMenuUIState>(true);
	}

	public override void begin() {
		base.begin();

		ChangePanel();
	}
}
