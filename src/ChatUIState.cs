/*
 * Shows the current map's chat text with a restarted typewriter effect, clears it on exit, and on
 * continue starts the game and switches to EmptyUIState.
 */
using UnityEngine;

public class ChatUIState : UIState {
	[SerializeField] UILabel label;
	[SerializeField] TypewriterEffect effect;
	
	public override void onInitialized() {
		base.onInitialized();
	}
	
	public override void begin() {
		label.text = GameController.CurrentPlayingGameMap.Chat;
		if(effect!=null) {
			effect.ResetToBeginning();
		}
		base.begin();
	}
	
	public override void end() {
		base.end();
		label.text = string.Empty;
	}
	
	public void OnContinueButtonClicked() {
		// Clicks while this state is inactive are ignored.
		if(isActived) {
			GameController.StartTheGame();
			_machine.changeState<EmptyUIState>(true);
		}
	}
}
