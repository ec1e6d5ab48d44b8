/*
 * Tests for the UI widgets: localization, swipes, alpha tweens, the planet view, platform position
 * fixes, mobile input panels and gun sliders. Each test builds bare game objects with Child, wires
 * the component under test and steps the engine host. It then reads back text, sprites, transforms
 * or tween values.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WidgetsTests : World
{
	/// <summary>
	/// With a null parent the object stays at the scene root.
	/// </summary>
	static T Child<T>(Component parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	[Fact]
	public void Widgets_LocalizeLabelsInputsAndButtonSprites()
	{
		UILabel label = Child<UILabel>(null, "Label");
		label.text = "msg-stamina-time-left";
		label.gameObject.AddComponent<UILocalize>();
		UIInput input = Child<UILabel>(null, "Input").gameObject.AddComponent<UIInput>();
		input.gameObject.AddComponent<UILocalize>().key = "msg-stamina-time-left";
		UIButton button = Child<UISprite>(null, "Tab").gameObject.AddComponent<UIButton>();
		button.gameObject.AddComponent<UILocalize>().key = "Rifle01";
		// The step lets UILocalize run before its results are read.
		EngineHost.Step(0.1f);
		Assert.Equal(Localization.Get("msg-stamina-time-left"), label.text);
		Assert.NotEqual("msg-stamina-time-left", label.text);
		Assert.Equal(label.text, input.defaultText);
		// On a button, the key itself becomes the normal sprite name rather than translated text.
		Assert.Equal("Rifle01", button.normalSprite);
	}

	[Theory]
	[InlineData(-100f, 720, "L")]
	[InlineData(100f, 720, "R")]
	[InlineData(30f, 720, "")]
	[InlineData(30f, 1440, "R")]
	public void SwipePastTheThresholdRunsLeftOrRight(float dx, int uiHeight, string expected)
	{
		UIRoot root = Child<UIRoot>(null, "Root");
		root.manualHeight = uiHeight;
		UISwipe swipe = Child<UISwipe>(root, "Swipe");
		string got = "";
		swipe.onSwipeLeft.Add(new EventDelegate(() => got += "L"));
		swipe.onSwipeRight.Add(new EventDelegate(() => got += "R"));
		EngineHost.Step(0.1f);
		// At a manual height of 720, a 100-unit drag passes the threshold and a 30-unit one does
		// not. At 1440 the same 30-unit drag passes, so the threshold depends on the root's
		// height.
		UICamera.Drag(swipe.gameObject, new Vector2(dx, 5f));
		Assert.Equal(expected, got);
	}

	[Fact]
	public void WarningLoopsUntilEndAndFadeOutDeactivates()
	{
		TweenAlpha blink = Child<UIWidget>(null, "Warning").gameObject.AddComponent<TweenAlpha>();
		blink.from = 0f;
		blink.enabled = false;
		WarningAnimation warning = blink.gameObject.AddComponent<WarningAnimation>();
		warning.Show();
		EngineHost.Run(2.5f);
		// After 2.5 s the blink is still looping.
		Assert.True(blink.enabled);
		warning.End();
		EngineHost.Run(1f);
		Assert.False(blink.enabled);
		// End lets the blink run out, disables it and leaves alpha at 0.
		Assert.Equal(0f, blink.value);

		GameObject tip = Child<UIWidget>(null, "Tip").gameObject;
		tip.AddComponent<TweenAlphaCompletedDeactive>();
		// The component deactivates its object as soon as it is added.
		Assert.False(tip.activeSelf);
		tip.SetActive(true);
		TweenAlpha.Begin(tip, 0.5f, 1f).onFinished.Add(new EventDelegate(tip.GetComponent<TweenAlphaCompletedDeactive>(), "OnTweenCompleted"));
		EngineHost.Run(1f);
		// Fading in to 1 keeps the object active; only the fade out to 0 deactivates it.
		Assert.True(tip.activeSelf);
		TweenAlpha.Begin(tip, 0.5f, 0f);
		EngineHost.Run(1f);
		Assert.False(tip.activeSelf);
	}

	[Fact]
	public void PlanetViewTurnsTheStageUnderThePawnAndSpringsBackFromADrag()
	{
		PlanetView view = Screen<PlanetView>();
		// Reads the view's private fields by name and returns the transform of the component each
		// one holds.
		System.Func<string, Transform> field = f => ((Component)typeof(PlanetView).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).transform;
		Transform planet = field("planetTransform"), pawn = field("pawnTransform"), pivot = field("tween");
		// The planet is placed under the tween pivot, so rotating the pivot also turns the planet.
		planet.parent = pivot;
		pawn.localPosition = new Vector3(0, 5, -15);
		Child<Transform>(planet, "A").localPosition = new Vector3(10, 0, 0);
		Child<Transform>(planet, "B").localPosition = new Vector3(0, 0, 10);
		EngineHost.Run(1f);
		view.Show("A");
		EngineHost.Run(1f);
		// Showing A turns the planet until A's direction from the origin lies within 1° of the
		// pawn's.
		Assert.True(Vector3.Angle(planet.Find("A").position, pawn.position) < 1f);

		UICamera.Drag(field("drag").gameObject, new Vector2(100f, 0f));
		EngineHost.Run(1f);
		// A 100-unit drag turns the pivot more than 30° away from rest.
		Assert.True(Quaternion.Angle(pivot.localRotation, Quaternion.identity) > 30f);
		view.Show("B");
		EngineHost.Run(2f);
		// Showing B springs the pivot back to rest and brings B under the pawn.
		Assert.True(Quaternion.Angle(pivot.localRotation, Quaternion.identity) < 1f);
		Assert.True(Vector3.Angle(planet.Find("B").position, pawn.position) < 1f);
	}

	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, false, true)]
	[InlineData(RuntimePlatform.Android, false, false)]
	[InlineData(RuntimePlatform.Android, true, true)]
	public void PlatformsFixAppliesOnItsPlatforms(RuntimePlatform platform, bool reverse, bool applied)
	{
		EngineHost.Platform = platform;
		GameObject go = new GameObject("Fix");
		// The object stays inactive while it is configured, so the fix sees its fields when it is
		// activated.
		go.SetActive(false);
		PlatformsFixLocalPosition fix = go.AddComponent<PlatformsFixLocalPosition>();
		fix.platforms = new List<Platform> { Platform.IOS };
		fix.reverse = reverse;
		fix.localPosition = Vector3.one;
		go.SetActive(true);
		// iOS is listed, so iPhone applies the fix and Android does not. Setting reverse flips
		// Android to applying it.
		Assert.Equal(applied, go.transform.localPosition == Vector3.one);
	}

	[Fact]
	public void MobileInputLiftsItsPanelWhileSelected()
	{
		UIPanel panel = Child<UIPanel>(null, "Panel");
		UICamera.Click(Child<UILabel>(panel, "Name").gameObject.AddComponent<UIMobileInput>().gameObject);
		// Selecting the input lifts its parent panel to y = 200. Clearing the selection drops it
		// back to 0.
		Assert.Equal(200f, panel.transform.localPosition.y);
		UICamera.selectedObject = null;
		Assert.Equal(0f, panel.transform.localPosition.y);
	}

	[Fact]
	public void GunSliderScalesFromItsFullLengthAndTweensCountAndFill()
	{
		UISprite background = Child<UISprite>(null, "Damage");
		background.width = 200;
		FPSGunSlider slider = background.gameObject.AddComponent<FPSGunSlider>();
		slider.SetSliderLength(0.5f);
		Assert.Equal(100, background.width);
		slider.SetSliderLength(2f);
		// The width scales from its full length of 200, so 0.5 gives 100 and 2 is held at 200.
		Assert.Equal(200, background.width);

		UILabel label = Child<UILabel>(null, "Exp");
		int done = 0;
		TweenLong count = TweenLong.Begin(label.gameObject, 1f, 1000, "{0}/2000");
		count.AddOnFinished(() => done++);
		TweenProgress fill = TweenProgress.Begin(slider.gameObject, 1f, 0.8f);
		EngineHost.Run(0.5f);
		Assert.InRange(count.value, 400, 600);
		Assert.Equal(count.value + "/2000", label.text);
		// Halfway through, the count is near 500 and its label matches it. The fill lies between
		// 0.8 and 0.95, still moving down toward 0.8.
		Assert.InRange(fill.value, 0.8f, 0.95f);
		EngineHost.Run(1f);
		Assert.Equal("1000/2000", label.text);
		// The finished callback runs once, and the final text and fill land exactly on their
		// targets.
		Assert.Equal(1, done);
		Assert.Equal(0.8f, slider.GetComponent<UISlider>().value, 3);
	}

	[Fact]
	public void GunSliderValueSetBeforeItsAwakeFindsItsSlider()
	{
		UISprite background = Child<UISprite>(null, "Ammo");
		// Inactive, so the slider component has not had its Awake when the value is set.
		background.gameObject.SetActive(false);
		FPSGunSlider slider = background.gameObject.AddComponent<FPSGunSlider>();
		slider.SetSliderValue(0.25f);
		Assert.Equal(0.25f, slider.GetComponent<UISlider>().value);
	}
}
