using UnityEngine;

/////////////////////////////////////////////////////////////////////////////////
// class: FPSCamera
/////////////////////////////////////////////////////////////////////////////////
[RequireComponent(typeof(Camera))]
public class FPSCamera : vp_FPCamera
{
	protected override void UpdateMouseLook()
	{

		// keep smooth steps and smooth weight in sane value range
		MouseSmoothSteps = Mathf.Clamp(MouseSmoothSteps, 1, 20);
		MouseSmoothWeight = Mathf.Clamp01(MouseSmoothWeight);

		// queue up mouse look for to gain some milliseconds of smoothing
		while (m_MouseSmoothBuffer.Count > MouseSmoothSteps)
			m_MouseSmoothBuffer.RemoveAt(0);
		m_MouseSmoothBuffer.Add(m_MouseMove);

		// gather stored mouse look frames and make a weighted average of them
		float s = 1; // weight of the current frame
		Vector2 v = Vector2.zero; // sum of stored mouse vectors
		float t = 0; // sum of weight divisors
		// Stops before index 0, so the oldest buffered frame never contributes.
		for (int i = m_MouseSmoothBuffer.Count - 1; i > 0; i--)
		{
			v += m_MouseSmoothBuffer[i] * s;
			t += 1 * s;
			// Each older frame's weight is multiplied by the smooth weight divided by Delta;
			// weight 0.5 at Delta 1 gives 1, 0.5, 0.25.
			s *= (MouseSmoothWeight / Delta);
		}
		// Never divide by less than one, so an empty weight sum cannot inflate the result.
		t = Mathf.Max(1f, t);
		Vector2 NewMouseMove = vp_MathUtility.NaNSafeVector2(v / t);
		
		// calculate the acceleration from the raw mouse data
		float MouseAccelerationSpeed = 0;
		float MouseX = Mathf.Abs(NewMouseMove.x);
		float MouseY = Mathf.Abs(NewMouseMove.y);
		if(MouseAcceleration)
		{
			// Acceleration grows with mouse speed per unit of Delta and is added to the
			// sensitivity below.
			MouseAccelerationSpeed = Mathf.Sqrt(MouseX * MouseX + MouseY * MouseY) / Delta;
			if (float.IsNaN(MouseAccelerationSpeed))
				MouseAccelerationSpeed = 0;
			// ignore the acceleration factor if the
			// acceleration speed hasn't reached its threshold
			MouseAccelerationSpeed = (MouseAccelerationSpeed <= MouseAccelerationThreshold) ? 0 : MouseAccelerationSpeed;	
		}
		
		m_Yaw += NewMouseMove.x * (MouseSensitivity.x + MouseAccelerationSpeed);
		m_Pitch -= NewMouseMove.y * (MouseSensitivity.y + MouseAccelerationSpeed);
		// Each wrap runs once per frame, so angles are kept near plus or minus 360 before
		// clamping.
		m_Yaw = (m_Yaw < -360) ? m_Yaw += 360 : m_Yaw;
		m_Yaw = (m_Yaw > 360) ? m_Yaw -= 360 : m_Yaw;
		m_Yaw = Mathf.Clamp(m_Yaw, RotationYawLimit.x, RotationYawLimit.y);
		m_Pitch = (m_Pitch < -360) ? m_Pitch += 360 : m_Pitch;
		m_Pitch = (m_Pitch > 360) ? m_Pitch -= 360 : m_Pitch;
		// Pitch limits are negated because pitch is subtracted, turning the limits into
		// rotation-space bounds.
		m_Pitch = Mathf.Clamp(m_Pitch, -RotationPitchLimit.x, -RotationPitchLimit.y);
	
	}

    public Vector2 MouseMove { get { return m_MouseMove; } set { m_MouseMove = value; } }

    float OnValue_FPSCameraRenderingFieldOfView {
        get { return RenderingFieldOfView; }
        set { RenderingFieldOfView = value; }
    }
    float OnValue_FPSCameraRenderingZoomDamping {
        get { return RenderingZoomDamping; }
        // Setting the damping also restarts the zoom timer, ending that many seconds from now.
        set { RenderingZoomDamping = value; m_FinalZoomTime = Time.time + RenderingZoomDamping; }
    }
}
