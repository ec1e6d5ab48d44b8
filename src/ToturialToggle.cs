using UnityEngine;

public class ToturialToggle : AbstractToogleSetting
{
	protected override void OnEnable ()
	{
		// The switch is inverted: on means the tutorial is hidden.
		toggle.value = !GameController.ShowToturial;
	}

	protected override void OnTotorialToggleValueChange ()
	{
		base.OnTotorialToggleValueChange ();		
		GameController.ShowToturial = !toggle.value;
	}
}
