/*
 * Static helpers that move UI panels in and out with either an alpha fade or a vertical drop,
 * driven by tweens. Show methods activate the target and tween it in. Hide methods tween each
 * active source out and, when the first started tween finishes, deactivate every source. While a
 * tween runs, the current UICamera, if any, is disabled to block input and is re-enabled in the
 * finish callback. The alpha switch shows only after the hide completes, while the drop switch
 * runs both at once.
 */
using UnityEngine;

public class UIPanelSwitcher {

	public const float duration = 0.5f;
	/// <summary>
	/// Used as the vertical travel: DropShow starts a panel at y = +768 and slides it to zero, and
	/// DropHide slides panels to y = -768.
	/// </summary>
	private const float VERTICLE = 768;
	private const float HORZION = 1136;

	public static void AlphaSwitch(GameObject[] froms, GameObject to, System.Action onComplete = null)
	{
		// The hide starts with no delay, and the fade-in starts only from its completion with
		// duration passed as the delay, so the sequence takes 0.5 s hide, 0.5 s wait and 0.5 s
		// show, 1.5 s in all.
		AlphaHide(froms, 0, ()=>{
			AlphaShow(to, duration, onComplete);
		});
	}

	public static void AlphaSwitch(GameObject from, GameObject to, System.Action onComplete = null)
	{
		AlphaSwitch(new GameObject[]{from}, to, onComplete);
	}

	public static void AlphaHide(GameObject from, System.Action onComplete = null)
	{
		AlphaHide(new GameObject[]{from}, 0, onComplete);
	}

	public static void AlphaShow(GameObject to, float delay = 0, System.Action onComplete = null)
	{
		var camera = UICamera.current;
		if(camera!=null)
			camera.enabled = false;
		to.SetActive(true);
		var tween = TweenAlpha.Begin(to, duration, 1);
		tween.delay = delay;
		EventDelegate.Add(tween.onFinished, ()=>{
			if(camera!=null)
				camera.enabled = true;

			to.GetComponent<UIPanel>().Refresh();

			if(onComplete!=null) onComplete();
			
		}, true);
	}

	public static void AlphaHide(GameObject[] froms, float delay, System.Action onComplete = null)
	{
		bool isFirst = false;
		var camera = UICamera.current;
		// Walks from the last element down, skipping inactive sources; the finish callback still
		// deactivates every element of froms, active or not.
		for(int i=froms.Length-1; i>=0; i--)
		{
			if(!froms[i].activeInHierarchy)
				continue;
			if(camera!=null)
				camera.enabled = false;
			var tween = TweenAlpha.Begin(froms[i], duration, 0);
			tween.delay = delay;

			// Only the first active panel gets the callback that hides them all, as in DropHide.
			if(isFirst)
				continue;
			isFirst = true;
			EventDelegate.Add(tween.onFinished, ()=>{
				if(camera!=null)
					camera.enabled = true;
				foreach(var from in froms)
					from.SetActive(false);
				if(onComplete!=null) onComplete();
			}, true);
		}
		// No active panel, no tween: the hide is already done.
		if(!isFirst && onComplete!=null)
			onComplete();
	}

	public static void DropSwitch(GameObject[] froms, GameObject to, System.Action onComplete = null)
	{
		// Both start with zero delay, so the new panel drops in while the old ones drop out;
		// onComplete is passed only to the show, and the hide gets no callback.
		DropHide(froms, 0, null);
		DropShow(to, 0, onComplete);
	}

	public static void DropSwitch(GameObject from, GameObject to, System.Action onComplete = null)
	{
		DropSwitch(new GameObject[]{from}, to, onComplete);
	}

	public static void DropHide(GameObject from, System.Action onComplete = null)
	{
		DropHide(new GameObject[]{from}, 0, onComplete);
	}

	public static void DropShow(GameObject to, float delay = 0, System.Action onComplete = null)
	{
		var camera = UICamera.current;
		if(camera!=null)
			camera.enabled = false;
		to.SetActive(true);
		to.transform.localPosition = new Vector3(0,VERTICLE,0);
		var tween = TweenPosition.Begin(to, duration, Vector3.zero);
		tween.delay = delay;
		EventDelegate.Add(tween.onFinished, ()=>{
			if(onComplete!=null) onComplete();
			if(camera!=null)
				camera.enabled = true;
		}, true);
	}

	public static void DropHide(GameObject[] froms, float delay, System.Action onComplete = null)
	{
		bool isFirst = false;
		var camera = UICamera.current;
		for(int i=froms.Length-1; i>=0; i--)
		{
			if(!froms[i].activeInHierarchy)
				continue;
			if(camera!=null)
				camera.enabled = false;
			var tween = TweenPosition.Begin(froms[i], duration, new Vector3(0, -VERTICLE, 0));
			tween.delay = delay;

			if(!isFirst)
			{
				isFirst = true;
				EventDelegate.Add(tween.onFinished, ()=>{
					if(onComplete!=null) onComplete();
					if(camera!=null)
						camera.enabled = true;
					foreach(var from in froms)
						from.SetActive(false);
				}, true);
			}	
		}
		if(!isFirst && onComplete!=null)
			onComplete();
	}
}
