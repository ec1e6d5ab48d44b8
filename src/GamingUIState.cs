using UnityEngine;

/// <summary>
/// The in-game controls. The gatling gun button gives the player the gatling gun for 20 s and
/// then takes it back, switches to the next weapon and resets the button; the app's pause holds
/// that countdown.
/// </summary>
public class GamingUIState : UIState
{
	public MobileFPSInput input;
	public GameObject gatlingGunButton;
	public UITweener gatlingGunUITweener;

	protected vp_Timer.Handle gatlingGunHandler = new vp_Timer.Handle();

	public override void onInitialized()
	{
		base.onInitialized();
		if (gatlingGunButton != null)
		{
			UIEventListener listener = UIEventListener.Get(gatlingGunButton);
			// Once only, though a scene's own Awake may initialize it too.
			listener.onClick -= OnGatlingGunButtonClick;
			listener.onClick += OnGatlingGunButtonClick;
		}
	}

	protected virtual void OnGatlingGunButtonClick(GameObject o)
	{
		if (gatlingGunHandler.Active)
		{
			return;
		}
		GamingManager.Player.AddItem.Try("4GatlingGun", 1);
		GamingManager.Player.SetWeaponByName.Try("4GatlingGun");
		gatlingGunUITweener.Play(true);
		vp_Timer.In(20f, () =>
			{
				GamingManager.Player.RemoveItem.Try("4GatlingGun", 1);
				input.ChangeToNextWeapon();
				ResetSkillUITweener(gatlingGunUITweener);
			}
			, gatlingGunHandler);
	}

	protected void ResetSkillUITweener(UITweener tweener)
	{
		tweener.ResetToBeginning();
		tweener.enabled = false;
	}

	protected virtual void OnApplicationPause(bool isPause)
	{
		if (gatlingGunHandler.Active)
		{
			gatlingGunHandler.Paused = isPause;
		}
	}
}
