/*
 * Result-screen state for a victory. Entry shows an ad, tweens the result panel in, reveals the
 * victory widget and continue button, works out a star count, stores it as the map value, animates
 * the stars and reports it to Everyplay. Exit undoes the panel, widget and button changes.
 */
using UnityEngine;
internal class GameResultUIVictory : Prime31.StateKit.SKState<GameOverUIState>
{
	public override void onInitialized()
	{
		_context.victoryWidget.cachedGameObject.SetActive(false);
		_context.ContinueButton.alpha = 0f;
	}

	public override void begin()
	{
		CBPHAdManager.ShowAd(ADPlaceMent.game_result);
		_context.ResultUIPanelTweener.Play(true);
		_context.victoryWidget.cachedGameObject.SetActive(true);
		// Waits 1.5 seconds before the result data animation, longer than the 0.5 seconds in the
		// loss states.
		vp_Timer.In(1.5f, _context.BeginResultDataAnimation);
		_context.ContinueButton.alpha = 1f;
		// This starting value is replaced in both branches below.
		int stars = 1;
		if (GamingManager.Instance.defenceBuildingHandler != null)
		{
			// Stars come from the defended building's remaining health share. For example, 80 of
			// 100 gives 0.8, which clears 0.7 but not 0.9, so 2 stars. A share of 0.4 or less
			// gives 0 stars.
			float healthShare = GamingManager.Instance.defenceBuildingHandler.CurrentHealth / GamingManager.Instance.defenceBuildingHandler.health.MaxHealth;
			if (healthShare > 0.9f)
			{
				stars = 3;
			}
			else if (healthShare > 0.7f)
			{
				stars = 2;
			}
			else if (healthShare > 0.4f)
			{
				stars = 1;
			}
			else
			{
				stars = 0;
			}
		}
		else
		{
			// With no defended building, the remaining lives are used directly as the star count.
			stars = GamingManager.Instance.Life;
		}
		GameController.CurrentPlayingGameMap.PlayerMap.MapValue = stars;
		_context.ShowResultStarAnimation(0.3f, stars);
		NGUITools.PlaySound(GamingResourceManager.Load<AudioClip>("Audios/result_win"));
		TrialGunManager.Instance.TrialGun.RemainCount--;
		EveryplayManager.StopRecording();
		EveryplayManager.SetMetadata("score", GamingManager.Score);
		EveryplayManager.SetMetadata("level_name", Localization.Get(GameController.CurrentPlayingGameMap.ID));
		EveryplayManager.SetMetadata("result_stars", stars);
	}

	public override void end()
	{
		_context.ResultUIPanelTweener.Play(false);
		_context.victoryWidget.cachedGameObject.SetActive(false);
		_context.ContinueButton.alpha = 0f;
	}

	public override void reason()
	{
	}

	public override void update(float deltaTime)
	{
	}
}
