/*
 * Checks the quality and toggle settings: a quality button and three grouped toggles set
 * GameController.Quality, the terrain and shader settings follow the level, and the tutorial and
 * Everyplay toggles store their settings. The effects show in Unity's quality and shader settings
 * and after Restart.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class SettingsTests : World
{
	[Fact]
	public void Settings_QualityButtonCyclesTheLevelAndItIsAppliedAtStart()
	{
		QualitySettingButton button = new GameObject("Quality").AddComponent<QualitySettingButton>();
		button.labels = new UILabel[3];
		for (int i = 0; i < 3; i++) button.labels[i] = new GameObject("label").AddComponent<UILabel>();
		EngineHost.Step(0.1f);
		// Label 1 shown at start means level 1 is the starting quality.
		Assert.True(button.labels[1].gameObject.activeSelf);
		button.SendMessage("OnClick");
		EngineHost.Step(0.1f);
		Assert.Equal(2, GameController.Quality);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		// A second click wraps from 2 to 0, and Restart then applies level 0.
		button.SendMessage("OnClick");
		EngineHost.Step(0.1f);
		Assert.True(button.labels[0].gameObject.activeSelf);
		Assert.False(button.labels[2].gameObject.activeSelf);
		Restart();

		Assert.Equal(0, QualitySettings.GetQualityLevel());
	}

	[Theory]
	[InlineData(0, 100, 50f)]
	[InlineData(1, 150, 100f)]
	[InlineData(2, 600, 200f)]
	public void QualityLevel_SetsShaderLodAndAdaptsTheTerrain(int quality, int lod, float basemapDistance)
	{
		// Quality is set before the terrain component is added, because the test expects the
		// component to read it at start. Levels 0, 1 and 2 give LOD 100, 150 and 600 and basemap
		// distance 50, 100 and 200.
		GameController.Quality = quality;
		GameObject go = new GameObject("Terrain");
		Terrain terrain = go.AddComponent<Terrain>();
		go.AddComponent<TerrianQualitySetting>();

		Assert.Equal(lod, Shader.globalMaximumLOD);
		Assert.Equal(basemapDistance, terrain.basemapDistance);
	}

	[Fact]
	public void QualityToggles_ConfirmThenSaveAndQuit_OrSyncBack()
	{
		UIMessage msg = Messages();
		QualitySettingToogles q = new GameObject("Toggles").AddComponent<QualitySettingToogles>();
		// The handlers are in the same order as the toggles: low, medium and high.
		EventDelegate.Callback[] handlers = { q.OnLowQualityToogleValueChanged, q.OnMediumQualityToogleValueChanged, q.OnHighQualityToogleValueChanged };
		UIToggle[] toggles = new UIToggle[3];
		for (int i = 0; i < 3; i++)
		{
			toggles[i] = new GameObject("toggle").AddComponent<UIToggle>();
			toggles[i].group = 1;
			EventDelegate.Add(toggles[i].onChange, handlers[i]);
		}
		// toogles is private, so the built toggles are put in by reflection.
		typeof(QualitySettingToogles).GetField("toogles", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(q, toggles);
		EngineHost.Step(0.1f);
		// Quality 1 turns the medium toggle on.
		Assert.True(toggles[1].value);
		toggles[0].SendMessage("OnClick");
		Assert.Equal("msg-android-set-quality-restart-game", msg.ConformLabel.text);
		// Cancel puts the toggles back on medium, and nothing asks to quit.
		msg.OnCancel();
		Assert.True(toggles[1].value);
		Assert.False(toggles[0].value);
		EngineHost.Run(1f);
		Assert.False(EngineHost.QuitRequested);
		toggles[2].SendMessage("OnClick");
		// Confirming high saves quality 2 and requests a quit.
		msg.OnConform();

		Assert.Equal(2, GameController.Quality);
		Assert.True(EngineHost.QuitRequested);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TutorialAndEveryplayToggles_ShowAndStoreTheInvertedSetting(bool everyplay)
	{
		EveryplayManager.Instance = null;
		AbstractToogleSetting setting = everyplay ? Screen<EveryplayToogle>() : (AbstractToogleSetting)Screen<ToturialToggle>();
		UIToggle toggle = setting.GetComponentInChildren<UIToggle>();
		EngineHost.Step(0.1f);
		// The toggle shows the inverse of the setting: off at start, and switching it on stores
		// false, which still reads false after Restart.
		Assert.False(toggle.value);
		toggle.SendMessage("OnClick");
		Assert.True(setting.transform.Find("trueLabel").gameObject.activeSelf);
		Assert.False(setting.transform.Find("falseLabel").gameObject.activeSelf);
		Restart();

		Assert.False(everyplay ? GameController.EnableEveryplay : GameController.ShowToturial);
	}
}
