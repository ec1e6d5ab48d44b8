/*
 * Checks UIMessage's queued drop-down messages, alerts and confirmations, the two-button shop
 * message, and UIPanelSwitcher's alpha fades. Time moves only through EngineHost.Run, so every
 * assert relies on the durations between calls. Confirm buttons are real UIButton objects clicked
 * through UICamera, so their onClick delegates reach the UIMessage handlers.
 */
using System;
using UnityEngine;
using Xunit;

public class MessagesTests : World
{
	static GameObject Button(UIMessage m, string handler)
	{
		GameObject b = new GameObject(handler);
		// The button's onClick calls the UIMessage method named by handler, such as OnConform.
		b.AddComponent<UIButton>().onClick.Add(new EventDelegate(m, handler));
		return b;
	}

	[Fact]
	public void Messages_DropDownsOneAtATimeThenProgress()
	{
		UIMessage m = Messages();
		int done = 0;
		UIMessage.ShowDropDownMessage("First");
		UIMessage.ShowDropDownMessage("Second", () => done++);
		// The second drop-down waits for the first: First shows at 0.9 s, Second by 1.1 s, and by
		// 2.1 s Second's callback has run once and the panel is hidden.
		EngineHost.Run(0.9f);
		Assert.Equal("First", m.DropDownMessageLabel.text);
		EngineHost.Run(0.2f);
		Assert.Equal("Second", m.DropDownMessageLabel.text);
		EngineHost.Run(1f);
		Assert.Equal(1, done);
		Assert.False(m.DropDownMessagePanel.gameObject.activeSelf);

		UIMessage.ShowProgressing();
		EngineHost.Run(1f);
		Assert.True(m.Progressing.activeSelf);
		UIMessage.HideProgressing();
		EngineHost.Run(1f);
		Assert.False(m.Progressing.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void SecondAlertWaitsUntilTheFirstIsDismissed()
	{
		UIMessage m = Messages();
		int first = 0;
		UIMessage.ShowAlert("One", () => first++);
		UIMessage.ShowAlert("Two");
		EngineHost.Run(3f);
		Assert.Equal("One", m.AlertLabel.text);
		// OK doesn't call back at once. The callback runs during the next 2 s as the alert closes,
		// and then Two appears at full alpha.
		m.OnAlertOKButtonClicked();
		Assert.Equal(0, first);
		EngineHost.Run(2f);
		Assert.Equal(1, first);
		Assert.Equal("Two", m.AlertLabel.text);
		Assert.Equal(1f, m.Alert.GetComponent<UIPanel>().alpha);
	}

	[Fact]
	public void AnAlertQueuedByTheOKOfAnotherShowsItsOwnText()
	{
		UIMessage m = Messages();
		// An alert queued from inside One's OK callback must show its own text, Two, after One
		// closes.
		UIMessage.ShowAlert("One", () => UIMessage.ShowAlert("Two"));
		EngineHost.Run(2f);
		m.OnAlertOKButtonClicked();
		EngineHost.Run(2f);
		Assert.Equal("Two", m.AlertLabel.text);
		Assert.True(m.Alert.activeSelf);
	}

	[Theory]
	[InlineData("OnConform", UIMessage.ConformEnum.OK)]
	[InlineData("OnCancel", UIMessage.ConformEnum.Cancel)]
	public void ConfirmButtonReachesTheCallbackOnce(string handler, UIMessage.ConformEnum expected)
	{
		UIMessage m = Messages();
		new GameObject("Camera").AddComponent<UICamera>();
		GameObject button = Button(m, handler);
		int calls = 0;
		object got = null;
		// Two confirmations are queued, and the first carries a custom OK label. A repeat click
		// before the panel closes is expected to be refused, so only one callback runs. The second
		// message then shows with the default Yes label, and its click adds 10 to make 11.
		UIMessage.ShowConform("Sure?", "lb-quit-game", null, (a) => { calls++; got = a; });
		UIMessage.ShowConform("Again?", (a) => calls += 10);
		EngineHost.Run(1f);
		Assert.Equal("lb-quit-game", m.OKLabel.text);
		Assert.True(UICamera.Click(button));
		Assert.False(UICamera.Click(button));
		EngineHost.Run(1f);
		Assert.Equal(1, calls);
		Assert.Equal(expected, got);
		Assert.Equal("Yes", m.OKLabel.text);
		Assert.True(UICamera.Click(button));
		Assert.Equal(11, calls);
	}

	[Theory]
	[InlineData("OnWemonConform", 1, 0)]
	[InlineData("OnWemonCancel", 0, 1)]
	public void TwoButtonMessageOfTheShopRunsTheChosenActionOnce(string handler, int play, int view)
	{
		// Destroy takes effect only at the end of the frame, so one step completes it before a
		// fresh UIMessage is built.
		UnityEngine.Object.Destroy(Messages().gameObject);
		EngineHost.Step(0.1f);
		UIMessage m = Messages();
		int played = 0, viewed = 0;
		// The broadcast carries the text and two actions: confirm must run the first and cancel
		// the second, each once.
		Messenger.Broadcast<string, Action, Action>("2ButtonMessage", "Rifle01", () => played++, () => viewed++);
		EngineHost.Run(1f);
		Assert.Equal("Rifle01", m.WemonConformLabel.text);
		UICamera.Click(Button(m, handler));
		EngineHost.Run(1f);
		Assert.Equal(play, played);
		Assert.Equal(view, viewed);
		Assert.False(m.WemonConform.activeSelf);
	}

	[Fact]
	public void SeveralPanelsHiddenTogetherCallBackOnceAndStayShownWhenShownAgain()
	{
		GameObject a = new GameObject("A"), b = new GameObject("B");
		a.AddComponent<UIPanel>();
		b.AddComponent<UIPanel>();
		int hidden = 0;
		// Hiding two panels together calls back once, and a later AlphaShow of b must keep b
		// shown.
		UIPanelSwitcher.AlphaHide(new[] { a, b }, 0, () => hidden++);
		EngineHost.Run(1f);
		Assert.False(a.activeSelf || b.activeSelf);
		UIPanelSwitcher.AlphaShow(b);
		EngineHost.Run(1f);
		Assert.True(b.activeSelf);
		Assert.Equal(1, hidden);
	}

	[Fact]
	public void SwitchingFromHiddenPanelsStillShowsTheTarget()
	{
		GameObject a = new GameObject("A"), b = new GameObject("B");
		a.AddComponent<UIPanel>();
		b.AddComponent<UIPanel>();
		a.SetActive(false);
		b.SetActive(false);
		int shown = 0;
		// Even with both panels already inactive, the switch must show b and call back once.
		UIPanelSwitcher.AlphaSwitch(a, b, () => shown++);
		EngineHost.Run(1.5f);
		Assert.True(b.activeSelf);
		Assert.Equal(1, shown);
	}
}
