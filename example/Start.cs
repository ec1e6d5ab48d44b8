// The start: does the engine's part that the game's start scene would, and no more. It creates the
// managers and initialisers that the scene holds, runs frames for the seconds its argument gives
// (default 5), then sends the quit message. What it prints is the game's own log.
using System.Collections.Generic;
using System.Globalization;
using IAP;
using OnePF;
using UnityEngine;

public static class Start
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
		Boot();
		EngineHost.Run(seconds);
		EngineHost.Quit();
		return 0;
	}

	/// <summary>Creates what the start scene holds for the code to run.</summary>
	public static GameObject Boot()
	{
		GameObject scene = new GameObject("StartScene");
		scene.SetActive(false);
		scene.AddComponent<InitCoroutine>();
		IAPInitialize store = scene.AddComponent<IAPInitialize>();
		store.iapList = new List<IAPObject>();
		foreach (IAPSKU sku in new[] { IAPSKU.Diamonds1, IAPSKU.Diamonds2, IAPSKU.Diamonds3, IAPSKU.RecoverStamina, IAPSKU.RemoveAds, IAPSKU.DoubleCoins })
		{
			bool owned = sku == IAPSKU.RemoveAds || sku == IAPSKU.DoubleCoins;
			store.iapList.Add(new IAPObject { SKU = sku, StoreSku = sku.ToString().ToLowerInvariant(), NonConsumable = owned, Invisible = sku == IAPSKU.RecoverStamina, Extras = new List<IAPObject.IAPExtra>() });
			// The products that the stand-in store offers (it answers unpaid).
			OpenIAB.StandInStore.Register(sku.ToString().ToLowerInvariant(), sku == IAPSKU.Diamonds1 ? "100 Diamonds" : sku.ToString(), "$0.99", sku.ToString());
		}
		scene.AddComponent<FacebookInitialize>();
		scene.AddComponent<SocialController>();
		scene.AddComponent<ChartBoostInit>();
		scene.AddComponent<AdColonyInit>();
		scene.AddComponent<BatchManager>();
		scene.SetActive(true);
		GameController.Load();
		UnityEngine.Debug.Log(string.Format("Stamina {0}, missions of {1}, player {2}", StaminaManager.Instance.Stamina, MissionManager.Instance.name, Singleton<PlayerInfo>.Instance.name));
		return scene;
	}
}
