// Stand-in for the SponsorPay offer wall's initialiser (no offer network): logs each request; the wall never opens.
using System.Collections.Generic;
using UnityEngine;

public class SponsorPayInit : MonoBehaviour
{
	// Test hook: every request, in order.
	public static readonly List<string> Requests = new List<string>();

	public static void ShowOfferWall()
	{
		Requests.Add("ShowOfferWall");
		Debug.Log("[SponsorPay stand-in] ShowOfferWall (no offers available)");
	}
}
