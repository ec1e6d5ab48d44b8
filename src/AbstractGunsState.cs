/*
 * Drives the gun-browsing step of the selection UI for one gun category, and each subclass
 * supplies that category through Type. The gun list is loaded once, begin picks the first gun to
 * show, and the arrow navigation stays clamped inside that list. The base state handles the camera
 * preview and the name label. When a gun's details are shown, three stat sliders animate in,
 * filled from the gun's current, next-level and max-level values.
 */
using Prime31.StateKit;
using UnityEngine;
using System;

public abstract class AbstractGunsState : AbstractTulletState{

	protected GunModel[] guns;

	protected abstract ItemTypes Type { get; }

	public override int ItemsLength {
		get {
			return guns.Length;
		}
	}
	
	public override void onInitialized ()
	{
		base.onInitialized ();
		// Loaded once here, and every later index, including currentShowingIndex, refers into this
		// array.
		guns = ItemsDataBase.Instance.GetAllGunsByType(Type);
		// Calling end right away hides the item info widgets, so they stay hidden until begin
		// runs.
		end ();
	}

	public override void begin ()
	{
		// The first gun is chosen in this order: the recommended gun, then the trial gun when
		// equipped guns aren't requested and the trial gun is in this category, then the gun
		// equipped in this category's slot.
		if (_context.RecommandGun != null) {
			currentShowingIndex = System.Array.IndexOf (guns, _context.RecommandGun);
		} else if (!_context.ShowEquiped && Type == TrialGunManager.Instance.TrialGun.Type) {
			currentShowingIndex = System.Array.FindIndex(guns, g => g.ID == TrialGunManager.Instance.TrialGun.ID);
		} else {
			currentShowingIndex = System.Array.IndexOf(guns, ItemsDataBase.Instance.GetEquipedGuns()[(int)Type]);
		}

		// In case of out of range.
		currentShowingIndex = Mathf.Clamp(currentShowingIndex, 0, guns.Length - 1);
		
		base.begin ();
		RefreshArrowButtons (guns.Length);
	}

	public override void reason ()
	{
	}

	public override void update (float deltaTime)
	{
	}

	public override void ShowNextItem ()
	{
		// At the last index the clamp keeps the same index, so ShowItem only refreshes the infos
		// and the camera does not move.
		var showingIndex = Mathf.Clamp(currentShowingIndex + 1, 0, guns.Length - 1);
		ShowItem(showingIndex);
	}

	public override void ShowPreviousItem ()
	{
		var showingIndex = Mathf.Clamp(currentShowingIndex - 1, 0, guns.Length - 1);
		ShowItem(showingIndex);
	}

	protected override void HideItemInfos ()
	{
		base.HideItemInfos ();

		_context.AmmoSliderTween.Play(false);
		_context.ReloadDurationSliderTween.Play(false);
		_context.ShootRangeSliderTween.Play(false);
	}

	public override BaseItemModel CurrentShowingItem {
		get {
			return guns [currentShowingIndex];
		}
	}

	protected override void ShowItem (int index)
	{
		base.ShowItem (index);
		RefreshArrowButtons (guns.Length);
	}

	protected override void ShowItemInfos ()
	{
		base.ShowItemInfos ();

		_context.AmmoSliderTween.Play(true);
		_context.ReloadDurationSliderTween.Play(true);
		_context.ShootRangeSliderTween.Play(true);
		
		var gun = CurrentShowingItem as GunModel;

		_context.SetLengthChangeSliderValues(_context.AmmoSlider, gun.CurrentMaxAmmo, gun.NextLevelMaxAmmo, gun.MaxLevelMaxAmmo, 120f, 0f);
		_context.SetLengthChangeSliderValues(_context.ReloadDurationSlider, gun.CurrentReloadDuration, gun.NextLevelReloadDuration, gun.MaxLevelReloadDuration, 0.6f, 5f);
		// Range is passed as the current, next and max value alike, so this slider shows one fixed
		// length.
		_context.SetLengthChangeSliderValues(_context.ShootRangeSlider, gun.Range, gun.Range, gun.Range, 250f, 0f);
	}
}
