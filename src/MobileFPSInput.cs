using UnityEngine;
/// <summary>
/// Bridges the on-screen touch buttons to player events and to the FPS camera's look input.
/// </summary>
public class MobileFPSInput : MonoBehaviour {
	
	public vp_FPPlayerEventHandler Player = null;                   // reference to the player event handler
	
	protected FPSCamera m_FPCamera = null;     // reference that will be used to control the yaw of the camera
	
	protected bool m_AllowGameplayInput = true;
	
	#region Accessors
	
	public bool AllowGameplayInput
	{
		get { return m_AllowGameplayInput; }
		set { m_AllowGameplayInput = value; }
	}
	
	protected Vector2 m_MousePos = Vector2.zero;
	public Vector2 MousePos
	{
		get
		{
			return m_MousePos;
		}
	}
	
	public Vector2 OnValue_MouseSensitivity
	{
		get
		{
			return m_FPCamera.MouseSensitivity;
		}
		set
		{
			m_FPCamera.MouseSensitivity = value;
		}
	}
	
	public int MouseSmoothSteps
	{
		get
		{
			return m_FPCamera.MouseSmoothSteps;
		}
		set
		{
			// Rounds the value into 1..10 before it reaches the camera, e.g. 0 becomes 1 and 12
			// becomes 10.
			m_FPCamera.MouseSmoothSteps = (int)Mathf.Clamp(value, 1f, 10f);
		}
	}
	
	public float MouseSmoothWeight
	{
		get
		{
			return m_FPCamera.MouseSmoothWeight;
		}
		set
		{
			m_FPCamera.MouseSmoothWeight = Mathf.Clamp01(value);
		}
	}
	public bool MouseAcceleration
	{
		get
		{
			return m_FPCamera.MouseAcceleration;
		}
		set
		{
			m_FPCamera.MouseAcceleration = value;
		}
	}
	public float MouseAccelerationThreshold
	{
		get
		{
			return m_FPCamera.MouseAccelerationThreshold;
		}
		set
		{
			m_FPCamera.MouseAccelerationThreshold = value;
		}
	}
	
	#endregion Accessors
	
	/// <summary>
	/// caches component references
	/// </summary>
	protected void Awake()
	{

		// late bind to player
		Player = (vp_FPPlayerEventHandler)transform.root.GetComponentInChildren(typeof(vp_FPPlayerEventHandler));
		
		// Includes inactive children; throws if no FPSCamera exists under this object.
		m_FPCamera = GetComponentsInChildren<FPSCamera>(true)[0];
	}

	protected void OnEnable()
	{
		// register the player component for events
		if (Player != null)
		{
			// Awake runs before OnEnable, so Player is already bound here; every Register is
			// matched by the Unregister in OnDisable.
			Player.Register(this);
		}
	}
	
	protected void OnDisable()
	{
		// unregister the player component for events
		if (Player != null)
		{
			Player.Unregister(this);
		}
	}
	
	/// <summary>
	/// switches to the next weapon while no weapon is selected
	/// </summary>
	protected void Update()
	{
		// Index 0 means no weapon is wielded, so this retries every frame until a weapon is
		// selected.
		if(Player.CurrentWeaponIndex.Get()==0)
		{
			Player.SetNextWeapon.Try();
		}
	}
	
	
	
	
	#region GUI Button methods
	
	
	public void Shoot(bool shoot)
	{
		if(shoot)
			Player.Attack.TryStart(true); // start shooting
		else
			Player.Attack.TryStop(true); // stop shooting
	}
	
	public void CameraMove(Vector2 delta)
	{
		// While frozen or paused, the delta is dropped and the camera input is zeroed, so the last
		// delta cannot keep turning the view.
		if(!Player.Freeze.Active && !vp_TimeUtility.Paused)
		{
			m_MousePos=delta;
			m_FPCamera.MouseMove = m_MousePos;
		}
		else
		{
			ClearCameraMove();
		}
	}
	
	public void ClearCameraMove()
	{
		m_MousePos = Vector2.zero;
		m_FPCamera.MouseMove = m_MousePos;
	}
	
	public void ChangeToNextWeapon()
	{
		Player.SetNextWeapon.Try(); // change to next available weapon
	}
	
	public void Reload()
	{
		Player.Reload.TryStart(true); // reload current weapon
	}
	
	public void Zoom()
	{
		if(Player.Zoom.Active) // zoom in/out
		{
			Player.Zoom.TryStop(true);
		}
		else
		{
			Player.Zoom.TryStart(true);
		}
	}
	
	public bool NextScopeMagnification()
	{
		return Player.NextScopeMagnification.Try();
	}
	
	#endregion GUI Button methods

}
