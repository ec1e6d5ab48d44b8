using Prime31.StateKit;

/// <summary>
/// The shop's button for an item bought and not equipped: equip.
/// </summary>
public class ItemEquipState : SKState<SelectGunsUIState>
{
	public override void onInitialized()
	{
		Show(_context.EquipButton, false);
	}

	public override void begin()
	{
		Show(_context.EquipButton, true);
	}

	public override void end()
	{
		Show(_context.EquipButton, false);
	}

	internal static void Show(UIWidget widget, bool show)
	{
		if (widget != null)
		{
			widget.cachedGameObject.SetActive(show);
		}
	}
}
