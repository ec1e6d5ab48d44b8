using Prime31.StateKit;
using UnityEngine;

/// <summary>
/// The results screen. As it begins it shows the victory when GamingManager reports one, else the
/// revive offer while the player holds a revive item (Xhp07), else the loss (the infinity loss on an
/// infinity map); the revive offer goes on to the loss after 5 s, held while the app is paused.
/// </summary>
public class GameOverUIState : UIState
{
	public const string ReviveItemID = "Xhp07";

	public UIWidget victoryWidget;
	public UIWidget loseWidget;
	public UIWidget inifinityLoseWidget;
	public UIWidget ContinueButton;
	public UIWidget MapButton;
	public UITweener ResultUIPanelTweener;
	public GameObject ReviveNowObject;
	public UILabel revivieNowCountLabel;
	public UIToggle[] resultStars;
	public UILabel scoreLabel;

	public SKStateMachine<GameOverUIState> StateMachine { get; private set; }

	public override void onInitialized()
	{
		base.onInitialized();
		StateMachine = new SKStateMachine<GameOverUIState>(this, new GameResultUIStop());
		StateMachine.addState(new GameResultUIVictory());
		StateMachine.addState(new GameResultUILose());
		StateMachine.addState(new GameResultUIInifinityLose());
		StateMachine.addState(new GameResultUIReviveState());
	}

	public override void begin()
	{
		base.begin();
		GamingManager manager = GamingManager.Instance;
		if (manager != null && manager.IsVictory)
		{
			StateMachine.changeState<GameResultUIVictory>();
		}
		else if (ReviveItem != null && ReviveItem.ItemsStock > 0)
		{
			StateMachine.changeState<GameResultUIReviveState>();
		}
		else
		{
			ShowLoss();
		}
	}

	public override void update(float deltaTime)
	{
		StateMachine.update(deltaTime);
	}

	public override void end()
	{
		base.end();
		StateMachine.changeState<GameResultUIStop>();
	}

	ItemModel ReviveItem
	{
		get { return ItemsDataBase.Instance.GetItem(ReviveItemID); }
	}

	/// <summary>
	/// The revive offer's time is up: the loss.
	/// </summary>
	public void ChangeToResultState()
	{
		if (StateMachine.currentState is GameResultUIReviveState)
		{
			ShowLoss();
		}
	}

	void ShowLoss()
	{
		GameMapModel map = GameController.CurrentPlayingGameMap;
		if (map != null && map.IsInfinity)
		{
			StateMachine.changeState<GameResultUIInifinityLose>();
		}
		else
		{
			StateMachine.changeState<GameResultUILose>();
		}
	}

	/// <summary>
	/// Uses a revive item: the round goes on and the game's controls come back.
	/// </summary>
	public void OnReviveButtonClicked()
	{
		if (!(StateMachine.currentState is GameResultUIReviveState) || !ReviveItem.Use())
		{
			return;
		}
		if (_machine.getState<GamingUIState>() != null)
		{
			_machine.changeState<GamingUIState>(true);
		}
		else
		{
			end();
		}
		GamingManager.Instance.Revive();
	}

	public void OnContinueButtonClicked()
	{
		BackToMap();
	}

	public void OnMapButtonClicked()
	{
		BackToMap();
	}

	void BackToMap()
	{
		if (isActived)
		{
			LoadingManager.LoadLevel(GameScene.UI.ToString());
		}
	}

	/// <summary>
	/// Counts the score up on scoreLabel.
	/// </summary>
	public void BeginResultDataAnimation()
	{
		if (scoreLabel != null)
		{
			TweenLong tween = TweenLong.Begin(scoreLabel.gameObject, 1f, GamingManager.Score);
			tween.from = 0;
		}
	}

	/// <summary>
	/// Lights the first stars of resultStars one by one, interval seconds apart.
	/// </summary>
	public void ShowResultStarAnimation(float interval, int stars)
	{
		if (resultStars == null)
		{
			return;
		}
		for (int i = 0; i < resultStars.Length; i++)
		{
			UIToggle star = resultStars[i];
			star.value = false;
			if (i < stars)
			{
				vp_Timer.In(interval * (i + 1), () => { star.value = true; });
			}
		}
	}

	void OnApplicationPause(bool paused)
	{
		GameResultUIReviveState revive = StateMachine == null ? null : StateMachine.currentState as GameResultUIReviveState;
		if (revive != null)
		{
			revive.Pause(paused);
		}
	}
}
