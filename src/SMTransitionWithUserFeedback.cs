/*
 * A blinds transition that holds after loading: during Hold it shows load progress, then a
 * continue button, and DoLoadLevel ends only once that button is clicked.
 */
using UnityEngine;
using System.Collections;

public class SMTransitionWithUserFeedback : SMBlindsTransition {
	
	private bool userHasClickedContinue =false;
	private bool loadingFinished = false;
	private float progress = 0.0f;
	
	protected override IEnumerator DoLoadLevel(){
		var op = LoadLevel() as AsyncOperation;
		// When LoadLevel gives no AsyncOperation, progress stays 0 and the wait for the click
		// begins at once.
		if ( op != null ){
			while(!op.isDone){
				progress = op.progress;
				
				yield return false;
			}
		}
		
		loadingFinished = true;
		while(!userHasClickedContinue){
			yield return false;
		}
	}
	
	public void OnGUI(){
		base.OnGUI ();
		
		if(state == SMTransitionState.Hold){
			if ( userHasClickedContinue )
				return;
			
			GUILayout.BeginArea(new Rect(0,0,Screen.width, Screen.height));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			
			if ( !loadingFinished )
				GUILayout.Label("Loading level. Progress " + progress * 100);
			else if ( GUILayout.Button("Click to continue") ){
				userHasClickedContinue = true;
		
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
	}
}
