/*
 * Fires swipe-left or swipe-right delegates when a press on this widget is released after a
 * horizontal drag beyond the threshold, scaled by the UIRoot pixel adjustment.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISwipe : UIWidgetContainer
{
	public static UISwipe current;
	
	public List<EventDelegate> onSwipeLeft = new List<EventDelegate>();
	public List<EventDelegate> onSwipeRight = new List<EventDelegate>();
	
	public float swipeThreadHold = 50;
	
	float pixAdjustMent = 1;
	void Start()
	{
		pixAdjustMent = UIRoot.GetPixelSizeAdjustment(gameObject);
	}
	
	void OnPress(bool isPress)
	{
		if(!isPress && current == null && enabled)
		{
			Vector2 v = UICamera.currentTouch.totalDelta;
			v *= pixAdjustMent;
			
			if(v.x < -swipeThreadHold)
			{
				// current names this widget only while the handlers run, so they can read the
				// sender.
				current = this;
				EventDelegate.Execute(onSwipeLeft);
				current = null;
			}else if(v.x > swipeThreadHold)
			{
				current = this;
				EventDelegate.Execute(onSwipeRight);
				current = null;
			}
		}
	}
}
