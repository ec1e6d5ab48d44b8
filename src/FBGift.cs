/*
 * Holds one received gift request: its sender, when it was created, and the gift counts.
 */
using System;
using System.Collections.Generic;

public class FBGift
{
	public string req_id;
	public string from_id;
	public string from_name;
	public DateTime created_time;
	public Dictionary<FBGifts, int> data;
}
