using UnityEngine;

/// <summary>
/// Turns NGUI drags on its object into deltas for OnDragDelegate. On release the last drag goes on
/// as a spring: momentumAmount times the last delta more, given out over the next frames, easing
/// out, until the next press.
/// </summary>
public class UIDragSpringDelta : MonoBehaviour
{
	public delegate void DragDelegate(Vector2 delta);

	public DragDelegate OnDragDelegate;

	public Vector2 scale = Vector2.one;
	public float momentumAmount = 1f;
	public float dampen = 9f;

	Vector2 mMomentum;
	bool mPressed;

	void OnPress(bool pressed)
	{
		mPressed = pressed;
		if (pressed)
		{
			mMomentum = Vector2.zero;
		}
	}

	void OnDrag(Vector2 delta)
	{
		delta = new Vector2(delta.x * scale.x, delta.y * scale.y);
		mMomentum = delta * momentumAmount;
		Raise(delta);
	}

	void Update()
	{
		if (mPressed || mMomentum.sqrMagnitude < 0.0001f)
		{
			return;
		}
		Vector2 step = mMomentum * Mathf.Min(1f, dampen * Time.deltaTime);
		mMomentum -= step;
		Raise(step);
	}

	void Raise(Vector2 delta)
	{
		if (OnDragDelegate != null)
		{
			OnDragDelegate(delta);
		}
	}
}
