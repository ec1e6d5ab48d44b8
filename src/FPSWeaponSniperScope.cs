/*
 * Drives the sniper scope through the player's event handler: on zoom it enables a state preset
 * named by the current entry of EnabledScope and pushes this component's field of view, zoom
 * damping and mouse sensitivity to the player. m_ScopeMagnification is a one-based index into
 * EnabledScope, where 0 means no zoom has happened yet. It is kept when zoom stops, so the next
 * zoom reuses the last magnification. EnabledScope must be filled before the first zoom.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 狙击枪镜头准星设置
/// </summary>
public class FPSWeaponSniperScope: vp_Component
{
	public bool isScope = false; //狙击枪的开镜，给travelView用

	private int scopeMagnificationCount = 0;
	private int m_ScopeMagnification = 0;
	
	//详细信息请参考vp_FPController组件编辑器（Inspector）
	//镜头放大时，可能会导致穿透，这个值是用来调整的
	public float FPSCameraRenderingFieldOfView = 60f;
	public float FPSCameraRenderingZoomDamping = 0.2f;
	public Vector2 MouseSensitivity = Vector2.one;
	
	protected string currentState = "Default";
	private List<string> enabledScope = new List<string>();

	/// <summary>
	/// The count is cached on the first read with a non-empty list, so entries added later are not
	/// counted; while the list is empty it is read again each time.
	/// </summary>
	private int ScopeMagnificationCount
	{
		get 
		{ 
			if (scopeMagnificationCount == 0)
				scopeMagnificationCount = EnabledScope.Count;
			return scopeMagnificationCount; 
		}
	}

	public List<string> EnabledScope 
	{
		get { return enabledScope; }
	}
	
	private int OnValue_ScopeMagnification
	{
		get
		{
			return m_ScopeMagnification + 1;
		}
	}

	protected vp_FPPlayerEventHandler m_Player = null;
	
	protected vp_FPPlayerEventHandler Player
	{
		get
		{
			if ((m_Player == null) && (EventHandler != null))
				m_Player = (vp_FPPlayerEventHandler)EventHandler;
			return m_Player;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	//开镜
	protected virtual void OnStart_Zoom()
	{
		float delay = 0.0f;

		// Only the first zoom sets the index; Clamp(0, 1, count - 1) returns the minimum 1 because
		// 0 is below it, e.g. count 3 gives 1 and the state EnabledScope[0].
		if (m_ScopeMagnification == 0)
			m_ScopeMagnification = Mathf.Clamp(m_ScopeMagnification, m_ScopeMagnification + 1, ScopeMagnificationCount - 1);

		currentState = EnabledScope[m_ScopeMagnification - 1];
		SetState(currentState, true, false, false);

		if (isScope)
		{
			delay = 0.2f;
		}

		// vp_Timer counts game time, so in slow motion the delay stretches with the scope lift.
		vp_Timer.In(delay, DoZooming);
	}

	/// <summary>
	/// 设置camera视角相关
	/// </summary>
	protected virtual void DoZooming()
	{
		Player.FPSCameraRenderingFieldOfView.Set(FPSCameraRenderingFieldOfView);
		Player.FPSCameraRenderingZoomDamping.Set(FPSCameraRenderingZoomDamping);

		Player.SniperWeaponMove.Send(isScope);  //相关动画移动
		Player.MouseSensitivity.Set(MouseSensitivity);
	}

	//恢复原来镜头
	protected virtual void OnStop_Zoom()
	{
		// Skips stopping when no scope state is active, so a stop without a zoom pushes nothing.
		if (!"Default".Equals(currentState))
		{
			SetState(currentState, false, false, false);
			
			// Runs after the state is disabled, so it pushes the values the fields hold at that
			// point.
			DoZooming();
			
			currentState = "Default";
		}
		
	}

	protected virtual void OnStart_Reload()
	{
		if (isScope)
		{
			Player.SniperWeaponMove.Send(!isScope);
		
		}
	}

	protected virtual void OnStop_Reload()
	{
		DoZooming();
			
	}

	//切换狙击枪镜头倍数（按V）
	protected virtual bool OnAttempt_NextScopeMagnification()
	{
		if (m_ScopeMagnification == 0)
			return false;
		
		if (ScopeMagnificationCount <= 1)
			return false;
		
		// Cycles through the scopes, e.g. with 3 scopes the index goes 1, 2, 3, then back to 1.
		if (m_ScopeMagnification == ScopeMagnificationCount)
			m_ScopeMagnification = 1;
		else
			m_ScopeMagnification ++;
		
		// The old state is disabled before the new one is enabled, so only one scope preset stays
		// active.
		SetState(currentState, false, false, false);
		currentState = EnabledScope[m_ScopeMagnification - 1];
		SetState(currentState, true, false, false);
		DoZooming();
		return true;
	}

	/// <summary>
	/// 是否切换放大倍速
	/// </summary>
	/// <returns></returns>
	private bool OnAttempt_HaveMultiScopeMagnifications()
	{
		return ScopeMagnificationCount > 1;
	}

	/// <summary>
	/// 冰冻之后
	/// </summary>
	private void OnStop_Freeze()
	{
		Player.FPSCameraRenderingFieldOfView.Set(FPSCameraRenderingFieldOfView);
		Player.FPSCameraRenderingZoomDamping.Set(FPSCameraRenderingZoomDamping);
	}
}
