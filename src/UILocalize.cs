using UnityEngine;
/// <summary>
/// Localizes the attached widget: a label gets its text, or the default text of its owning input,
/// and a sprite gets its sprite name, from Localization.Get(key).
/// </summary>
[AddComponentMenu("NGUI/UI/Localize"), ExecuteInEditMode, RequireComponent(typeof(UIWidget))]
public class UILocalize : MonoBehaviour
{
	public string key;

	private bool mStarted;

	public string value
	{
		set
		{
			// Null or empty results leave the widget unchanged.
			if (string.IsNullOrEmpty(value))
			{
				return;
			}
			UIWidget widget = GetComponent<UIWidget>();
			UILabel label = widget as UILabel;
			UISprite sprite = widget as UISprite;
			if (label != null)
			{
				UIInput input = NGUITools.FindInParents<UIInput>(label.gameObject);
				// A label that is the display label of a parent UIInput gets defaultText instead
				// of text.
				if (input != null && input.label == label)
				{
					input.defaultText = value;
				}
				else
				{
					label.text = value;
				}
			}
			else if (sprite != null)
			{
				UIButton button = NGUITools.FindInParents<UIButton>(sprite.gameObject);
				// A parent button that tweens this sprite also has its normal sprite replaced.
				if (button != null && button.tweenTarget == sprite.gameObject)
				{
					button.normalSprite = value;
				}
				sprite.spriteName = value;
				// Resizes the sprite to the new sprite's native size.
				sprite.MakePixelPerfect();
			}
		}
	}

	private void OnEnable()
	{
		// Localizing waits until Start has run. After that, each re-enable applies the translation
		// again.
		if (mStarted)
		{
			OnLocalize();
		}
	}

	private void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	private void OnLocalize()
	{
		if (string.IsNullOrEmpty(key))
		{
			// With no key set, the label's current text becomes the key and is kept for later
			// calls.
			UILabel label = GetComponent<UILabel>();
			if (label != null)
			{
				key = label.text;
			}
		}
		if (!string.IsNullOrEmpty(key))
		{
			value = Localization.Get(key);
		}
	}
}
