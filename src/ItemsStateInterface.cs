/// <summary>
/// What the shop's buttons ask of the shown page (SelectGunsUIState.StateMachine's state).
/// </summary>
public interface ItemsStateInterface
{
	void PurchaseWithCash();

	void PurchaseWithDiamond();

	void PurchaseUpgrade();

	void EquipCurrent();

	void ShowNextItem();

	void ShowPreviousItem();
}
