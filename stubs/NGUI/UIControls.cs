// Replacement for NGUI's input and layout controls (UICamera, UIEventListener, UIButton, UIToggle, UIInput, UIProgressBar, UISlider, UIGrid, UIScrollView).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NGUI's event camera. No screen is read: a player's touch is given by the host part below
/// (Click, Drag), which sends NGUI's messages (OnPress, OnSelect, OnDrag, OnClick) to the object.
/// While UICamera objects exist and none is enabled and active, input is blocked (as a disabled
/// event camera blocks it). Outside an event, current and currentTouch are null.
/// </summary>
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 totalDelta;
	}

	static readonly List<UICamera> list = new List<UICamera>();
	static GameObject mSelected;

	/// <summary>Movement past this many pixels turns a touch into a drag with no click.</summary>
	const float touchDragThreshold = 40f;

	public static UICamera current;
	public static MouseOrTouch currentTouch;

	/// <summary>Changing it sends OnSelect(false) to the old object and OnSelect(true) to the new one.</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value)
			{
				return;
			}
			GameObject old = mSelected;
			mSelected = value;
			if (old != null)
			{
				Notify(old, "OnSelect", false);
			}
			if (value != null)
			{
				Notify(value, "OnSelect", true);
			}
		}
	}

	/// <summary>The enabled, active UICamera that handles events, or null.</summary>
	public static UICamera eventHandler
	{
		get
		{
			list.RemoveAll(c => c == null);
			foreach (UICamera c in list)
			{
				if (c.enabled && c.gameObject.activeInHierarchy)
				{
					return c;
				}
			}
			return null;
		}
	}

	/// <summary>True when UICamera objects exist and none takes input.</summary>
	public static bool inputBlocked
	{
		get { UICamera c = eventHandler; return list.Count > 0 && c == null; }
	}

	void Awake()
	{
		list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return;
		}
		if (obj == null)
		{
			go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Host part: a tap on the object (press, select, release, click). False when input is blocked or the object inactive.</summary>
	public static bool Click(GameObject go)
	{
		return Touch(go, Vector2.zero);
	}

	/// <summary>
	/// Host part: a press on the object, a drag by totalDelta screen pixels, and the release; a short
	/// drag still clicks. False when input is blocked.
	/// </summary>
	public static bool Drag(GameObject go, Vector2 totalDelta)
	{
		return Touch(go, totalDelta);
	}

	static bool Touch(GameObject go, Vector2 move)
	{
		if (go == null || !go.activeInHierarchy || inputBlocked)
		{
			return false;
		}
		current = eventHandler;
		currentTouch = new MouseOrTouch();
		try
		{
			Notify(go, "OnPress", true);
			selectedObject = go;
			bool drag = move.x * move.x + move.y * move.y > touchDragThreshold * touchDragThreshold;
			if (move.x != 0f || move.y != 0f)
			{
				currentTouch.totalDelta = move;
				Notify(go, "OnDrag", move);
			}
			Notify(go, "OnPress", false);
			if (!drag)
			{
				Notify(go, "OnClick", null);
			}
		}
		finally
		{
			currentTouch = null;
			current = null;
		}
		return true;
	}
}

/// <summary>NGUI's per-object event hooks: each message of UICamera calls the delegate set here.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}
}

/// <summary>A click (the OnClick message) runs onClick with UIButton.current set, while the button is enabled.</summary>
public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public GameObject tweenTarget;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;

	/// <summary>Enabled, and its collider (if any) enabled.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled)
			{
				return false;
			}
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
	}

	/// <summary>The sprite shown when idle: by default the sprite of the tween target.</summary>
	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null)
			{
				UISprite sprite = tweenTarget != null ? tweenTarget.GetComponent<UISprite>() : null;
				mNormalSprite = sprite != null ? sprite.spriteName : null;
			}
			return mNormalSprite;
		}
		set
		{
			mNormalSprite = value;
			UISprite sprite = tweenTarget != null ? tweenTarget.GetComponent<UISprite>() : null;
			if (sprite != null && !string.IsNullOrEmpty(value))
			{
				sprite.spriteName = value;
			}
		}
	}

	protected virtual void Awake()
	{
		if (tweenTarget == null)
		{
			tweenTarget = gameObject;
		}
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}
}

/// <summary>
/// A checkbox or tab. Setting value (or a click, which flips it) runs onChange with UIToggle.current
/// set, when the value changes; toggles of one group (non-zero) switch each other off. Before Start the
/// value is only recorded; Start applies it and runs onChange once, as NGUI does.
/// </summary>
public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> list = new List<UIToggle>();

	public static UIToggle current;

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted)
			{
				startsActive = value;
			}
			else if (group == 0 || value)
			{
				Set(value);
			}
		}
	}

	void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void Start()
	{
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			return;
		}
		if (mIsActive == state)
		{
			return;
		}
		if (group != 0 && state)
		{
			list.RemoveAll(t => t == null);
			foreach (UIToggle t in list.ToArray())
			{
				if (t != this && t.group == group)
				{
					t.Set(false);
				}
			}
		}
		mIsActive = state;
		if (current == null)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = null;
			}
		}
	}
}

/// <summary>
/// A text field. Setting value runs onChange when it changes. The label shows the value, or
/// defaultText when it is empty and the field not selected.
/// </summary>
public class UIInput : MonoBehaviour
{
	public static UIInput selection;

	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";
	string mDefaultText = "";
	bool mDoInit = true;

	public string defaultText
	{
		get { Init(); return mDefaultText; }
		set { Init(); mDefaultText = value ?? ""; UpdateLabel(); }
	}

	public string value
	{
		get { Init(); return mValue; }
		set
		{
			Init();
			value = value ?? "";
			if (mValue != value)
			{
				mValue = value;
				UpdateLabel();
				EventDelegate.Execute(onChange);
			}
		}
	}

	public bool isSelected { get { return selection == this; } }

	protected void Init()
	{
		if (!mDoInit)
		{
			return;
		}
		mDoInit = false;
		if (label == null)
		{
			label = GetComponentInChildren<UILabel>();
		}
		if (label != null)
		{
			mDefaultText = label.text;
		}
	}

	protected virtual void Awake()
	{
		Init();
	}

	protected virtual void OnSelect(bool isSelected)
	{
		Init();
		if (isSelected)
		{
			selection = this;
		}
		else if (selection == this)
		{
			selection = null;
		}
		UpdateLabel();
	}

	void UpdateLabel()
	{
		if (label != null)
		{
			label.text = string.IsNullOrEmpty(mValue) && !isSelected ? mDefaultText : mValue;
		}
	}
}

/// <summary>A bar with a value 0..1 (in numberOfSteps steps when set); a change runs onChange with UIProgressBar.current set.</summary>
public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>When above 1, value snaps to that many evenly spaced steps.</summary>
	public int numberOfSteps;

	[SerializeField]
	UIWidget mBG;
	float mValue = 1f;

	/// <summary>The background widget; when not set, the widget on the same object.</summary>
	public UIWidget backgroundWidget
	{
		get { if (mBG == null) mBG = GetComponent<UIWidget>(); return mBG; }
	}

	public float value
	{
		get
		{
			if (numberOfSteps > 1)
			{
				return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			}
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before != this.value && current == null && EventDelegate.IsValid(onChange))
			{
				current = this;
				try
				{
					EventDelegate.Execute(onChange);
				}
				finally
				{
					current = null;
				}
			}
		}
	}
}

public class UISlider : UIProgressBar
{
}

/// <summary>Lays its children out in cells on Start and on Reposition.</summary>
public class UIGrid : MonoBehaviour
{
	void Start()
	{
		Reposition();
	}

	/// <summary>Active children, in order, placed in one row of cells 200 wide.</summary>
	public void Reposition()
	{
		Transform t = transform;
		int x = 0;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (c != null && c.gameObject.activeSelf)
			{
				c.localPosition = new Vector3(200f * x++, 0f, c.localPosition.z);
			}
		}
	}
}

/// <summary>A scrolled area: moving it shifts its transform and its panel's clip offset the other way.</summary>
public class UIScrollView : MonoBehaviour
{
	bool mInit;
	Vector3 mStartPos;
	UIPanel mPanel;

	void Awake()
	{
		Init();
	}

	void Init()
	{
		if (mInit)
		{
			return;
		}
		mInit = true;
		mStartPos = transform.localPosition;
		mPanel = GetComponent<UIPanel>();
	}

	/// <summary>Back to the position it started at.</summary>
	public void ResetPosition()
	{
		Init();
		MoveRelative(mStartPos - transform.localPosition);
	}

	public void MoveRelative(Vector3 relative)
	{
		Init();
		transform.localPosition += relative;
		if (mPanel != null)
		{
			mPanel.clipOffset = new Vector2(mPanel.clipOffset.x - relative.x, mPanel.clipOffset.y - relative.y);
		}
	}
}
