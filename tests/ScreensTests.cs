/*
 * Checks the UI state machine on a scene made in code. Scene puts the screens under a UIController
 * and runs for a second, and S<T> looks a screen up through that controller. The tests then
 * switch, stack and close screens and check which one is current or active. ui is static and
 * replaced by each call to Scene, so every test calls Scene before using it.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class ScreensTests : World
{
	static UIController ui;

	/// <summary>The UI scene: a controller holding the screens as child objects.</summary>
	static void Scene()
	{
		ui = new GameObject("UI").AddComponent<UIController>();
		Screen<LoginUIState>(ui.transform);
		Screen<MainMenuUIState>(ui.transform);
		Screen<IAPUIState>(ui.transform);
		Screen<ChatUIState>(ui.transform);
		Screen<EmptyUIState>(ui.transform);
		// An empty chapter table array is enough for the map screen to start.
		Screen<MapUIState>(ui.transform).chapterTables = new UIGrid[0];
		// One second lets the controller pick up its screens and settle on the main menu.
		EngineHost.Run(1f);
	}

	static T S<T>() where T : UIState
	{
		return ui.StateMachine.getState<T>();
	}

	[Fact]
	public void Screens_LoginToMainMenuShopOverAndBack()
	{
		Scene();
		Assert.Same(S<MainMenuUIState>(), ui.StateMachine.currentState);
		Assert.False(S<LoginUIState>().isActived || S<LoginUIState>().gameObject.activeSelf);
		Assert.False(S<IAPUIState>().gameObject.activeSelf);
		Assert.Equal(1f, S<MainMenuUIState>().GetComponent<TweenAlpha>().value);

		// changeState with false opens the shop over the main menu, which stays active beneath it.
		Assert.Same(S<IAPUIState>(), ui.StateMachine.changeState<IAPUIState>(false));
		EngineHost.Run(1f);
		Assert.True(S<IAPUIState>().gameObject.activeSelf && S<MainMenuUIState>().isActived);

		S<IAPUIState>().OnCloseButtonClicked();
		EngineHost.Run(1f);
		Assert.Same(S<MainMenuUIState>(), ui.StateMachine.currentState);
		Assert.False(S<IAPUIState>().gameObject.activeSelf);
		// After the shop closes, the main menu is the only active state.
		Assert.Single(ui.StateMachine.activedState);

		S<MainMenuUIState>().OnPlayButtonClicked();
		EngineHost.Run(1f);
		Assert.Same(S<MapUIState>(), ui.StateMachine.currentState);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ShopOpenedAgainOverItselfClosesBackToTheMenu()
	{
		Scene();
		ui.StateMachine.changeState<IAPUIState>(false);
		ui.StateMachine.changeState<IAPUIState>(false);
		// Opening the shop twice doesn't make the shop its own previous state: going back lands on
		// the main menu, and there is nothing further to go back to (null).
		Assert.Same(S<MainMenuUIState>(), ui.StateMachine.changeToPreviousState());
		Assert.Same(S<MainMenuUIState>(), ui.StateMachine.currentState);
		Assert.Null(ui.StateMachine.changeToPreviousState());
	}

	[Fact]
	public void ChatTypesTheMapsChatAndOnlyWhileActiveContinueStartsTheGame()
	{
		Scene();
		ChatUIState chat = S<ChatUIState>();
		BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
		// label and effect are private fields, read and set by reflection, so the chat types
		// through a TypewriterEffect.
		UILabel label = (UILabel)typeof(ChatUIState).GetField("label", own).GetValue(chat);
		typeof(ChatUIState).GetField("effect", own).SetValue(chat, label.gameObject.AddComponent<TypewriterEffect>());
		GameMapModel map = GameController.CurrentPlayingGameMap = GameController.GameMaps[0];
		// Continue is ignored while the chat isn't the active screen.
		chat.OnContinueButtonClicked();
		Assert.Same(S<MainMenuUIState>(), ui.StateMachine.currentState);

		ui.StateMachine.changeState<ChatUIState>(true);
		EngineHost.Run(0.5f);
		// Half a second in, the label shows only the start of the chat, and by 5.5 s it shows the
		// whole chat.
		Assert.StartsWith(label.text, map.Chat);
		Assert.NotEqual(map.Chat, label.text);
		EngineHost.Run(5f);
		Assert.Equal(map.Chat, label.text);

		chat.OnContinueButtonClicked();
		// Continue moves to a hidden EmptyUIState, and the map's scene loads within three seconds.
		Assert.Same(S<EmptyUIState>(), ui.StateMachine.currentState);
		Assert.False(S<EmptyUIState>().gameObject.activeSelf);
		EngineHost.Run(3f);
		Assert.Equal(map.Scene, Application.loadedLevelName);
	}
}
