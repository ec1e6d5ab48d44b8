using UnityEngine;


[AddComponentMenu("Scripts/SceneManager/Fade Transition")]
public class SMFadeTransition : SMTransition {
	
	public float duration = 1.0f;
	public Texture overlayTexture;
	protected float progress = 0.0f;
	void Awake(){
		if ( overlayTexture == null ){
			Debug.LogError("Overlay texture is missing");
		}
	}

	
	/// <summary>
	/// The overlay rises during Out and, with time reversed, falls during In. Returns false once
	/// duration has elapsed.
	/// </summary>
	protected override bool Process (float elapsedTime){	
		var t = elapsedTime;
		if ( state == SMTransitionState.In ){
			t = duration - t;
		}
		progress = SMTransitionUtils.SmoothProgress(0,duration, t);
		
		return elapsedTime < duration;
	}
	
	public virtual void OnGUI (){
		GUI.depth = 0;
		// GUI.color is restored so later GUI is not faded.
		var savedColor = GUI.color;
		GUI.color = new Color(1,1,1,progress);
		GUI.DrawTexture(new Rect( 0 , 0, Screen.width, Screen.height), overlayTexture);
		GUI.color = savedColor;

	}
}
