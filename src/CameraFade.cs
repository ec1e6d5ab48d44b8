using UnityEngine;

/// <summary>
/// A full-screen colour over the camera's view: FadeIn lifts it from opaque to clear, FadeOut lays
/// it from clear to opaque, each over fadeDuration seconds. Instance finds the scene's one or makes
/// one.
/// </summary>
public class CameraFade : MonoBehaviour
{
	static CameraFade instance;

	public static CameraFade Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(CameraFade)) as CameraFade;
				if (instance == null)
				{
					instance = new GameObject("CameraFade").AddComponent<CameraFade>();
				}
			}
			return instance;
		}
	}

	public Color fadeColor = Color.black;
	public float fadeDuration = 1f;
	public Texture fadeTexture;

	float alpha;
	float target;
	float speed;

	public void FadeIn()
	{
		Fade(1f, 0f);
	}

	public void FadeOut()
	{
		Fade(0f, 1f);
	}

	void Fade(float from, float to)
	{
		alpha = from;
		target = to;
		speed = fadeDuration > 0f ? 1f / fadeDuration : float.MaxValue;
	}

	void Update()
	{
		alpha = Mathf.MoveTowards(alpha, target, speed * Time.deltaTime);
	}

	void OnGUI()
	{
		if (alpha <= 0f)
		{
			return;
		}
		if (fadeTexture == null)
		{
			fadeTexture = new Texture2D(1, 1);
		}
		Color saved = GUI.color;
		GUI.depth = -1000;
		GUI.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
		GUI.color = saved;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
