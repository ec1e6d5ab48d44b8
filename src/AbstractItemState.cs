/*
 * Base for selection UI states that browse a list of items. It tracks which index is showing,
 * moves the 3D preview and the name label when that index changes, and toggles the arrow buttons
 * at the list ends. Purchases go to the game controller, at half price when the item is the trial
 * gun. Subclasses supply the list length, the current item, and what happens on purchase success,
 * on equip and when infos are hidden.
 */
using Prime31.StateKit;
using UnityEngine;
using System;

public abstract class AbstractItemState : SKState<SelectGunsUIState>, ItemsStateInterface
{
	protected int currentShowingIndex;
	public abstract int ItemsLength { get; }
	public abstract BaseItemModel CurrentShowingItem { get; }

	public abstract void PurchaseUpgrade ();

	public abstract void EquipCurrent ();

	public abstract void ShowNextItem ();

	public abstract void ShowPreviousItem ();

	protected abstract void HideItemInfos();

	protected virtual void ShowItemInfos() {
		_context.ItemName.text = Localization.Get(CurrentShowingItem.ID);
		_context.itemsSlider.Show(currentShowingIndex, ItemsLength);
	}
	public bool Discount {
		get {
			// True only when the showing item has the same ID as the trial gun, and both purchase
			// paths then halve the price.
			return string.Equals(CurrentShowingItem.ID, TrialGunManager.Instance.TrialGun.ID);
		}
	}

	public virtual void PurchaseWithCash ()
	{
		var cashOriginalPrice = CurrentShowingItem.CashPrice;
		var diamondOriginalPrice = CurrentShowingItem.DiamondPrice;

		// Halving truncates toward zero, so a cash price of 25 becomes 12.
		var cashPrice = Discount ? (int)(cashOriginalPrice * 0.5f) : cashOriginalPrice;
		var diamondPrice = Discount ? (int)(diamondOriginalPrice * 0.5f) : diamondOriginalPrice;

		// An item above the player's level can only be bought with diamonds, and its unlock level
		// is passed along with the price.
		if (CurrentShowingItem.UnlockLevel > GameController.PlayerLevel) {
			GameController.PurchaseActionWithDiamond (LocalizedPurchaseActionLabel, diamondPrice, OnPurchaseSuccess, CurrentShowingItem.UnlockLevel);
		} else {
			GameController.PurchaseActionWithCash (LocalizedPurchaseActionLabel, cashPrice, OnPurchaseSuccess);
		}
	}

	public virtual void PurchaseWithDiamond ()
	{
		var diamondOriginalPrice = CurrentShowingItem.DiamondPrice;

		int diamondPrice = Discount ? (int)(diamondOriginalPrice * 0.5f) : diamondOriginalPrice;
		
		GameController.PurchaseActionWithDiamond (LocalizedPurchaseActionLabel, diamondPrice, OnPurchaseSuccess, 0);
	}

	virtual protected string LocalizedPurchaseActionLabel
	{
		get {
			return string.Format(Localization.Get("msg-PurchaseAction"), Localization.Get(CurrentShowingItem.ID));
		}
	}

	protected abstract void OnPurchaseSuccess();

	protected virtual void ShowItem(int index){
		// Moving from index 2 to 3 slides the preview in from the right. Reselecting the current
		// index only refreshes the infos.
		if (currentShowingIndex != index)
		{
			var showFromRight = currentShowingIndex < index;
			// Updated before LoadItem so that CurrentShowingItem already returns the new item.
			currentShowingIndex = index;

			if(showFromRight){
				_context.itemModelCameraController.ShowFromRight(_context.LoadItem(CurrentShowingItem));
			}
			else{
				_context.itemModelCameraController.ShowFromLeft(_context.LoadItem(CurrentShowingItem));
			}
		}

		ShowItemInfos();
	}

	protected virtual void ShowLeftArrowButton(bool show = true){
		_context.LeftButtonTweenAlpha.Play(show);
	}

	protected virtual void ShowRightArrowButton(bool show = true){
		_context.RightButtonTweenAlpha.Play(show);
	}

	protected virtual void RefreshArrowButtons(int length) {
		if (currentShowingIndex == 0) {
			_context.LeftButtonTweenAlpha.Play(false);
		} else {
			_context.LeftButtonTweenAlpha.Play(true);
		}
		// With a length of 1 both arrows are hidden, because index 0 is also the last index.
		if (currentShowingIndex >= length - 1) {
			_context.RightButtonTweenAlpha.Play(false);
		} else {
			_context.RightButtonTweenAlpha.Play(true);
		}
	}

	public override void begin ()
	{
		// Lets the items slider jump straight to an index through the same ShowItem path the
		// arrows use.
		_context.itemsSlider.ShowItems = ShowItem;
		_context.itemModelCameraController.ShowFromTop(_context.LoadItem(CurrentShowingItem));
		ShowItemInfos();
	}

	public override void end ()
	{
		HideItemInfos ();
	}
}
