// Replacement for UFPS's vp_FPCamera: the first-person mouse look (smoothing, limits) and zoom.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each frame: UpdateMouseLook (given by the game's camera) turns m_MouseMove (set by the input)
/// into m_Yaw and m_Pitch, the camera's local rotation becomes (pitch, yaw, 0), and the camera's
/// field of view eases to RenderingFieldOfView, arriving at m_FinalZoomTime.
/// </summary>
public class vp_FPCamera : vp_Component
{
	public Vector2 MouseSensitivity = new Vector2(5f, 5f);
	public int MouseSmoothSteps = 10;
	public float MouseSmoothWeight = 0.5f;
	public bool MouseAcceleration = false;
	public float MouseAccelerationThreshold = 0.4f;
	public Vector2 RotationPitchLimit = new Vector2(90f, -90f);
	public Vector2 RotationYawLimit = new Vector2(-360f, 360f);
	public float RenderingFieldOfView = 60f;
	public float RenderingZoomDamping = 0.2f;

	protected Vector2 m_MouseMove = Vector2.zero;
	protected List<Vector2> m_MouseSmoothBuffer = new List<Vector2>();
	protected float m_Yaw;
	protected float m_Pitch;
	protected float m_FinalZoomTime;

	public float Yaw { get { return m_Yaw; } }

	protected override void Awake()
	{
		base.Awake();
		m_MouseSmoothBuffer = new List<Vector2>();
		Vector3 e = Transform.localEulerAngles;
		m_Pitch = e.x > 180f ? e.x - 360f : e.x;
		m_Yaw = e.y > 180f ? e.y - 360f : e.y;
	}

	protected override void Update()
	{
		base.Update();
		UpdateMouseLook();
		Transform.localRotation = Quaternion.Euler(m_Pitch, m_Yaw, 0f);
		UpdateZoom();
	}

	protected virtual void UpdateMouseLook()
	{
	}

	protected virtual void UpdateZoom()
	{
		Camera c = camera;
		if (c == null)
			return;
		float left = m_FinalZoomTime - Time.time;
		float t = left <= Time.deltaTime ? 1f : Time.deltaTime / left;
		c.fieldOfView = Mathf.Lerp(c.fieldOfView, RenderingFieldOfView, t);
	}
}
