using UnityEngine;

/// <summary>
/// A shop page of levelled items (guns and turrets): the damage bar, the level, the upgrade button
/// with its price, the lock, and the buttons for buying or equipping. A bought item upgrades for
/// cash one level at a time and equips; the trial gun equips unbought while it has tries left.
/// </summary>
public abstract class AbstractTulletState : AbstractItemState
{
	const float DamageSliderMax = 200f;

	protected override void ShowItemInfos()
	{
		base.ShowItemInfos();
		BaseItemModel item = CurrentShowingItem;
		_context.CurrentShowingItem = item;
		_context.DamageSliderTween.Play(true);
		_context.ItemLevelTweenAlpha.Play(true);
		if (item.Levels.Count > 0)
		{
			float damage = item.Levels[item.Level].Damage;
			float next = item.IsMaxLevel ? 0f : item.Levels[item.Level + 1].Damage;
			float max = item.Levels[item.MaxLevel].Damage;
			_context.SetLengthChangeSliderValues(_context.DamageSlider, damage, next, max, DamageSliderMax, 0f);
		}
		// Levels show from 1.
		TweenLong level = _context.ItemLevelTween;
		level.from = level.value;
		level.to = item.Level + 1;
		level.ResetToBeginning();
		level.PlayForward();
		bool upgradable = item.IsPurchased && !item.IsMaxLevel;
		_context.UpgradeButtonTween.Play(upgradable);
		if (_context.UpgradeLabel != null)
		{
			_context.UpgradeLabel.text = item.UpgradePrice.ToString();
		}
		_context.ChangePurchaseButtons(item.IsPurchased, item.IsEquiped);
		_context.itemModelCameraController.RefreshLock(item.UnlockLevel, (int)GameController.PlayerLevel, item.IsPurchased);
	}

	protected override void HideItemInfos()
	{
		_context.DamageSliderTween.Play(false);
		_context.ItemLevelTweenAlpha.Play(false);
		_context.UpgradeButtonTween.Play(false);
	}

	protected override void OnPurchaseSuccess()
	{
		CurrentShowingItem.Purchase();
		ShowItemInfos();
	}

	public override void PurchaseUpgrade()
	{
		BaseItemModel item = CurrentShowingItem;
		if (!item.IsPurchased || item.IsMaxLevel)
		{
			return;
		}
		string label = string.Format(Localization.Get("msg-UpgradeAction"), Localization.Get(item.ID), item.Level + 2);
		GameController.PurchaseActionWithCash(label, item.UpgradePrice, () =>
			{
				item.Upgrade();
				if (CurrentShowingItem == item)
				{
					ShowItemInfos();
				}
			}
		);
	}

	public override void EquipCurrent()
	{
		BaseItemModel item = CurrentShowingItem;
		bool onTrial = Discount && TrialGunManager.Instance.TrialGun.RemainCount > 0;
		if (!item.IsPurchased && !onTrial)
		{
			return;
		}
		ItemsDataBase.Instance.Equip(item);
		ShowItemInfos();
	}
}
