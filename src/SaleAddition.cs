using System.Collections.Generic;
using IAP;
using UnityEngine;

/// <summary>
/// The store's sale offers and first-purchase bonus, saved under "Sale": whether the player has
/// paid yet (the first diamond purchase counts double), which sale packs are still offered (a
/// pack's value is -1 once bought, 0 while offered), and the pack on show. Also the analytics of a
/// store purchase's outcome.
/// </summary>
public static class SaleAddition
{
	const string Group = "Sale";
	public const int SoldOut = -1;

	public static bool IsPaid
	{
		get { return xDataPrefs.Get<bool>(Group, "IsPaid", false); }
		set { xDataPrefs.Set(Group, "IsPaid", value); }
	}

	public static int AWPPack
	{
		get { return xDataPrefs.Get<int>(Group, "AWPPack", 0); }
		set { xDataPrefs.Set(Group, "AWPPack", value); }
	}

	public static int NewPack
	{
		get { return xDataPrefs.Get<int>(Group, "NewPack", 0); }
		set { xDataPrefs.Set(Group, "NewPack", value); }
	}

	public static int EpicPack
	{
		get { return xDataPrefs.Get<int>(Group, "EpicPack", 0); }
		set { xDataPrefs.Set(Group, "EpicPack", value); }
	}

	/// <summary>
	/// Some sale pack is still offered.
	/// </summary>
	public static bool HasSalePack
	{
		get { return AWPPack != SoldOut || NewPack != SoldOut || EpicPack != SoldOut; }
	}

	/// <summary>
	/// The pack the sale panel shows; Undefined for the panel of all packs.
	/// </summary>
	public static IAPSKU CurrentSalePack { get; set; }

	/// <summary>
	/// On each store visit before the first purchase, a drop-down tells that it counts double.
	/// </summary>
	public static void FirstPay()
	{
		if (!IsPaid && UIMessage.Instance != null)
		{
			UIMessage.ShowDropDownMessage("msg-first-pay-double", null, false);
		}
	}

	public static void flurrySuccess(IAPSKU sku)
	{
		Log("IAP Succeed", sku, null);
	}

	public static void flurryCancel(IAPSKU sku)
	{
		Log("IAP Cancel", sku, null);
	}

	public static void flurryFailed(IAPSKU sku, int code, string error)
	{
		Log("IAP Failed", sku, new Dictionary<string, string>()
		{
			{ "Error Code", code.ToString() },
			{ "Error Msg", error ?? string.Empty }
		});
	}

	static void Log(string eventName, IAPSKU sku, Dictionary<string, string> eventParams)
	{
		eventParams = eventParams ?? new Dictionary<string, string>();
		eventParams["IAP Name"] = sku.ToString();
		Flurry.logEvent(eventName, eventParams);
	}
}
