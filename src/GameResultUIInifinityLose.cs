/*
 * Result-screen state for a loss in infinity mode. On entry it shows an ad, plays the result panel
 * tween forward, reveals the infinity-lose widget and map button, stores the score, spends one
 * trial-gun use and stops the Everyplay recording with zero stars. On exit it reverses the tween
 * and hides the widget and button again.
 */
using UnityEngine;
internal class GameResultUIInifinityLose : Prime31.StateKit.SKState<GameOverUIState>
{
	public override void onInitialized()
	{
		_context.inifinityLoseWidget.cachedGameObject.SetActive(false);
		_context.MapButton.alpha = 0f;
	}

	public override void begin()
	{
		CBPHAdManager.ShowAd(ADPlaceMent.game_result);
		_context.ResultUIPanelTweener.Play(true);
		_context.inifinityLoseWidget.cachedGameObject.SetActive(true);
		vp_Timer.In(0.5f, _context.BeginResultDataAnimation);
		_context.MapButton.alpha = 1f;
		// Overwrites the map value with this run's score, without comparing it to the value
		// already stored.
		GameController.CurrentPlayingGameMap.PlayerMap.MapValue = GamingManager.Score;
		NGUITools.PlaySound(GamingResourceManager.Load<AudioClip>("Audios/result_lose"));
		TrialGunManager.Instance.TrialGun.RemainCount--;
		EveryplayManager.StopRecording();
		EveryplayManager.SetMetadata("score", GamingManager.Score);
		EveryplayManager.SetMetadata("level_name", Localization.Get(GameController.CurrentPlayingGameMap.ID));
		EveryplayManager.SetMetadata("result_stars", 0);
	}

	public override void end()
	{
		_context.ResultUIPanelTweener.Play(false);
		_context.inifinityLoseWidget.cachedGameObject.SetActive(false);
		_context.MapButton.alpha = 0f;
	}

	public override void reason()
	{
	}

	public override void update(float deltaTime)
	{
	}
}
