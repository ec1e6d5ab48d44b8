/*
 * Draws the fade overlay scaled to cover the screen at its aspect ratio, starting the large
 * handheld activity indicator in SMOnTransitionOut and stopping it in SMOnTransitionIn.
 */
using UnityEngine;

public class SMTransitionFadeinResize : SMFadeTransition {
	
	[SerializeField]
	private Vector2 textureSize;

	
	public override void OnGUI (){
		GUI.depth = 0;
		var savedColor = GUI.color;
		GUI.color = new Color(1,1,1,progress);
		// The size comes back as (height, width), so the rect takes y as its width and x as its
		// height.
		var size = CaculateGUITextureSize(overlayTexture, textureSize);
		GUI.DrawTexture(new Rect( 0 , 0, size.y, size.x), overlayTexture);
		GUI.color = savedColor;
	}
	
	void SMOnTransitionIn(){
		Handheld.StopActivityIndicator();
	}
	
	void SMOnTransitionOut(){
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
	}
	
	public static Vector2 CaculateGUITextureSize(Texture tex, Vector2 textureSize){
		float screenRatio = (float)Screen.height / (float)Screen.width;
		float textureRatio = textureSize.y / textureSize.x;	
		// A screen taller than the texture fits the height: at 1920x1080 with a 1024x512 texture,
		// 0.5625 > 0.5, scale 2.11, giving (1080, 2160).
		if(screenRatio > textureRatio)
		{
			var scale = Screen.height / textureSize.y;
			return new Vector2(Screen.height, textureSize.x * scale); // (screenHeight, , texture.x*(screenHeight/texture.y))
		}
		else if(screenRatio == textureRatio)
		{
			return new Vector2(Screen.height, Screen.width);
		}
		else
		{
			var scale = Screen.width / textureSize.x;
			return new Vector2(textureSize.y * scale, Screen.width);
		}
	}
}
