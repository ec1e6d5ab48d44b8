/*
 * Wraps a UI slider so callers can set its fill value, a secondary slider's value, a label and the
 * background length. The setters fill in references lazily in case they are called before Awake.
 */
using UnityEngine;
[RequireComponent(typeof(UISlider))]

public class FPSGunSlider : MonoBehaviour {

	private UISlider slider;
	public UISlider subSlider;

	public GameObject m_GameObject { get; private set; }



	void Awake() {
		// m_GameObject doubles as the initialization flag, so Init runs only once, whether Awake
		// or a setter comes first.
		if (m_GameObject == null) {
			Init();
		}
	}

	void Init() {
		slider = GetComponent<UISlider>();

		//if label is null, find the child label component
		if(label == null) {
			label = GetComponentInChildren<UILabel>();
		}

		//cache the reference to this game object
		m_GameObject = gameObject;

		defaultLenght = slider.backgroundWidget.width;
	}

	public void SetSliderLength(float targetLengthPencentage)
	{
		if (m_GameObject == null) {
			Init();
		}
		// The new width scales the width captured at Init: with 200 and 0.75 it becomes 150, and
		// an input of 1.3 clamps to the full 200.
		var targetLength = Mathf.RoundToInt(Mathf.Clamp01(targetLengthPencentage) * defaultLenght);
		slider.backgroundWidget.width = targetLength;
	}

	public void SetSubSliderValue(float subSliderValuePencentage)
	{
		subSlider.value = Mathf.Clamp01(subSliderValuePencentage);
	}

	public void SetSliderValue(float sliderValuePencentage)
	{
		if (m_GameObject == null) {
			Init();
		}
		slider.value = Mathf.Clamp01(sliderValuePencentage);
	}
	
	public void SetLabelText(string localizedText)
	{
		label.text = localizedText;
	}

	public void SetActive(bool isActive)
	{
		if (m_GameObject == null) {
			Init();
		}
		m_GameObject.SetActive(isActive);
	}

	private int defaultLenght;
	public UILabel label;

}
