using Prime31.StateKit;

/// <summary>
/// The shop's buttons for an item not bought: the cash and diamond prices (halved for the trial
/// gun, which also shows its discount and, while it has tries left, the try button).
/// </summary>
public class ItemPurchaseState : SKState<SelectGunsUIState>
{
	BaseItemModel shown;

	public override void onInitialized()
	{
		ItemEquipState.Show(_context.PurchaseButtons, false);
	}

	public override void begin()
	{
		ItemEquipState.Show(_context.PurchaseButtons, true);
		shown = null;
		Refresh();
	}

	public override void update(float deltaTime)
	{
		Refresh();
	}

	public override void end()
	{
		ItemEquipState.Show(_context.PurchaseButtons, false);
		ItemEquipState.Show(_context.DiscountWidget, false);
		ItemEquipState.Show(_context.TryButton, false);
	}

	/// <summary>
	/// Shows the prices of the page's item whenever that item changes.
	/// </summary>
	void Refresh()
	{
		AbstractItemState page = _context.StateMachine == null ? null : _context.StateMachine.currentState as AbstractItemState;
		BaseItemModel item = page == null ? null : page.CurrentShowingItem;
		if (item == null || item == shown)
		{
			return;
		}
		shown = item;
		bool discount = page.Discount;
		int cash = discount ? (int)(item.CashPrice * 0.5f) : item.CashPrice;
		int diamond = discount ? (int)(item.DiamondPrice * 0.5f) : item.DiamondPrice;
		if (_context.CashPriceTween != null)
		{
			TweenLong.Begin(_context.CashPriceTween.gameObject, 0.3f, cash);
		}
		if (_context.DiamondPriceTween != null)
		{
			TweenLong.Begin(_context.DiamondPriceTween.gameObject, 0.3f, diamond);
		}
		ItemEquipState.Show(_context.DiscountWidget, discount);
		TrialGunModel trial = TrialGunManager.Instance.TrialGun;
		bool canTry = discount && trial.RemainCount > 0;
		ItemEquipState.Show(_context.TryButton, canTry);
		if (canTry && _context.tryRemainCount != null)
		{
			_context.tryRemainCount.text = trial.RemainCount.ToString();
		}
	}
}
