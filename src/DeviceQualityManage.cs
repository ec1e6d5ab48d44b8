/*
 * Maps a Quality value to a Unity quality level and shader LOD cap, always targeting 60 frames per
 * second.
 */
using UnityEngine;

public class DeviceQualityManage
{
	public static void SetQualityLevel (int quality)
	{
		SetFrameRate(60);
		// Any value matching none of the cases changes only the frame rate.
		switch (quality) {
		case (int)Quality.Best:
			QualitySettings.SetQualityLevel (0, true);
			Shader.globalMaximumLOD = 100;
			break;
		case (int)Quality.Middle:
			QualitySettings.SetQualityLevel (1, true);
			Shader.globalMaximumLOD = 150;
			break;
		case (int)Quality.High:
			QualitySettings.SetQualityLevel (2, true);
			Shader.globalMaximumLOD = 600;
			break;

		}
	}

        
	public static void SetFrameRate (int rate)
	{
		Application.targetFrameRate = rate;
	}
}
