using Prime31.StateKit;

/// <summary>
/// The shop's mark for the equipped item.
/// </summary>
public class ItemEquipedState : SKState<SelectGunsUIState>
{
	public override void onInitialized()
	{
		ItemEquipState.Show(_context.EquipedButton, false);
	}

	public override void begin()
	{
		ItemEquipState.Show(_context.EquipedButton, true);
	}

	public override void end()
	{
		ItemEquipState.Show(_context.EquipedButton, false);
	}
}
