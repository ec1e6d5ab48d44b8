/*
 * A tutorial gaming UI that initializes in Awake, begins in Start, hides itself and stops shooting
 * on victory states, grants a timed gatling gun, and does nothing on end or pause.
 */
using UnityEngine;

public class TotorialGamingUIState :GamingUIState {
	// Use this for initialization
	void Awake () {
		base.onInitialized();
	}
	
	// Use this for initialization
	void Start () {
		base.begin();
		GamingManager.Instance.Machine.onStateChanged += Machine_onStateChanged;
	}
	
	protected void Machine_onStateChanged ()
	{
		if(GamingManager.Instance.Machine.currentState is GamingStateVictoryCutScene ||
		   GamingManager.Instance.Machine.currentState is GamingStateVictory)
		{
			_gameObject.SetActive(false);
			input.Shoot(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public override void end ()
	{
	}
	
	protected override void OnAnimationCompleted ()
	{
		tweenAlpah.value = 1;
	}
	
	protected override void OnGatlingGunButtonClick (GameObject o)
	{
		if(gatlingGunHandler.Active)
		{
			gatlingGunHandler.Cancel();
		}else
		{
			GamingManager.Player.AddItem.Try("4GatlingGun", 1);
			GamingManager.Player.SetWeaponByName.Try("4GatlingGun");
			gatlingGunUITweener.Play(true);
		}

		// The timer is set on both branches; after 20 seconds it removes the gun, moves to the
		// next weapon and resets the button tweener, with gatlingGunHandler passed along.
		vp_Timer.In(20f, ()=>{
			GamingManager.Player.RemoveItem.Try("4GatlingGun", 1);
			input.ChangeToNextWeapon();
			ResetSkillUITweener(gatlingGunUITweener);
		}
		, gatlingGunHandler);
	}

	protected override void OnApplicationPause (bool isPause)
	{
	}
}
