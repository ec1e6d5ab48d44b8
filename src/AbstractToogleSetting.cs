using UnityEngine;

/// <summary>
/// Abstraction of a toogle setting in the option scene.
/// </summary>
public abstract class AbstractToogleSetting : MonoBehaviour {
	/// <summary>
	/// The toggle's UI.
	/// </summary>
	protected UIToggle toggle;
	
	[SerializeField]
	private UILabel trueLabel;
	[SerializeField]
	private UILabel falseLabel;

	protected void Awake() {
		// A UIToggle must exist here or in a child, or the next line throws.
		toggle = GetComponentInChildren<UIToggle>();
		EventDelegate.Add(toggle.onChange, OnToggleValueChange);
	}

	/// <summary>
	/// Callback on toggle value change.
	/// </summary>
	/// <remarks>
	/// Sets the label according to the new value.
	/// </remarks>
	protected virtual void OnToggleValueChange() {
		// Exactly one caption stays visible, and both labels must be assigned in the inspector.
		trueLabel.cachedGameObject.SetActive(toggle.value);
		falseLabel.cachedGameObject.SetActive(!toggle.value);
	}

	protected virtual void OnEnable() {
	}
}
