// Replacement for NGUI's rects, widgets, panels and root (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel, UIRoot): they keep their values; nothing is drawn.
using UnityEngine;

/// <summary>Base of widgets and panels: what TweenAlpha fades.</summary>
public abstract class UIRect : MonoBehaviour
{
	GameObject mGo;
	Transform mTrans;

	public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;

	UIPanel mPanel;

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	/// <summary>The panel above the widget; as in NGUI one is added at the top when there is none.</summary>
	public UIPanel panel
	{
		get { if (mPanel == null) mPanel = UIPanel.Find(cachedTransform); return mPanel; }
	}

	public virtual void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;
	public Vector2 clipOffset;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>NGUI rebuilds its draw calls here; nothing is drawn, so there is nothing to do.</summary>
	public void Refresh()
	{
	}

	public static UIPanel Find(Transform trans)
	{
		Transform top = trans;
		for (Transform t = trans; t != null; t = t.parent)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null)
			{
				return p;
			}
			top = t;
		}
		return top == null ? null : top.gameObject.AddComponent<UIPanel>();
	}
}

public class UIRoot : MonoBehaviour
{
	/// <summary>Height of the UI in its own units (a fixed-size root).</summary>
	public int manualHeight = 720;

	/// <summary>UI units per screen pixel.</summary>
	public float pixelSizeAdjustment
	{
		get { return (float)manualHeight / Mathf.Max(2, Screen.height); }
	}

	/// <summary>The adjustment of the root above the object, or 1 when there is none.</summary>
	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(go);
		return root != null ? root.pixelSizeAdjustment : 1f;
	}
}
