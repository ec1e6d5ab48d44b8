/*
 * Settings toggle that shows the inverse of GameController.ShowToturial, reading it on enable and
 * writing it back on change.
 */
using UnityEngine;

public class ToturialToggle : AbstractToogleSetting
{
	protected override void OnEnable ()
	{
		toggle.value = !GameController.ShowToturial;
	}

	protected override void OnToggleValueChange ()
	{
		base.OnToggleValueChange ();		
		GameController.ShowToturial = !toggle.value;
	}
}
