using UnityEngine;

public class UIMobileInput : UIInput {

	protected override void OnSelect (bool isSelected)
	{
		base.OnSelect (isSelected);

#if !UNITY_EDITOR
		if(isSelected) {
			label.panel.transform.localPosition += new Vector3(0,200,0);
		} else {
			label.panel.transform.localPosition -= new Vector3(0,200,0);
		}
#endif
	}
}
