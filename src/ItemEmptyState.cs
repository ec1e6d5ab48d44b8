using Prime31.StateKit;

/// <summary>
/// The shop's page before any tab is chosen: it shows nothing and its buttons do nothing.
/// </summary>
public class ItemEmptyState : SKState<SelectGunsUIState>, ItemsStateInterface
{
	public void PurchaseWithCash()
	{
	}

	public void PurchaseWithDiamond()
	{
	}

	public void PurchaseUpgrade()
	{
	}

	public void EquipCurrent()
	{
	}

	public void ShowNextItem()
	{
	}

	public void ShowPreviousItem()
	{
	}
}
