/*
 * Result-screen state for an ordinary loss. Entry shows an ad, tweens the result panel in, reveals
 * the lose widget and map button, plays the losing sound, uses up one trial-gun charge and tags
 * the Everyplay recording with zero stars. Exit reverses the tween and hides the widget and
 * button.
 */
using UnityEngine;
internal class GameResultUILose : Prime31.StateKit.SKState<GameOverUIState>
{
	public override void onInitialized()
	{
		_context.loseWidget.cachedGameObject.SetActive(false);
		_context.MapButton.alpha = 0f;
	}

	public override void begin()
	{
		CBPHAdManager.ShowAd(ADPlaceMent.game_result);
		_context.ResultUIPanelTweener.Play(true);
		_context.loseWidget.cachedGameObject.SetActive(true);
		// The result data animation starts half a second after the panel begins to appear.
		vp_Timer.In(0.5f, _context.BeginResultDataAnimation);
		_context.MapButton.alpha = 1f;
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
		_context.loseWidget.cachedGameObject.SetActive(false);
		_context.MapButton.alpha = 0f;
	}

	public override void reason()
	{
	}

	public override void update(float deltaTime)
	{
	}
}
