using System;
using UnityEngine;

/// <summary>
/// The shop's position bar: Show puts it at the shown item of length; moving it to another step
/// (its slider's onChange) asks ShowItems for that item.
/// </summary>
public class ItemsSlider : MonoBehaviour
{
	public UISlider slider;

	public Action<int> ShowItems;

	int length;
	int shownIndex;
	bool showing;

	public void Show(int index, int length)
	{
		this.length = length;
		shownIndex = index;
		if (slider == null)
		{
			return;
		}
		EventDelegate.Add(slider.onChange, OnSliderChanged);
		showing = true;
		try
		{
			slider.numberOfSteps = Mathf.Max(length, 2);
			slider.value = length > 1 ? (float)index / (length - 1) : 0f;
		}
		finally
		{
			showing = false;
		}
	}

	public void OnSliderChanged()
	{
		if (showing || length <= 0 || slider == null)
		{
			return;
		}
		int index = Mathf.Clamp(Mathf.RoundToInt(slider.value * (length - 1)), 0, length - 1);
		if (index != shownIndex)
		{
			shownIndex = index;
			if (ShowItems != null)
			{
				ShowItems(index);
			}
		}
	}
}
