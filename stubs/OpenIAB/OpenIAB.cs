// Stand-in for the OpenIAB billing plugin (not a store; nothing is ever charged): answers unpaid unless a test marks a product paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
	// Events fire asynchronously: queued, then raised by OpenIABEventManager on a later frame.
	public static class OpenIAB
	{
		static Dictionary<string, string> skuToStoreSku = new Dictionary<string, string>();

		public static GameObject EventManager
		{
			get { return OpenIABEventManager.Ensure().gameObject; }
		}

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			// The store name is ignored here, so only one store sku is kept per game sku and a
			// later call for another store replaces it; OpenIAB keeps a separate mapping for each
			// store.
			skuToStoreSku[sku] = storeSku;
		}

		internal static string StoreSku(string sku)
		{
			string storeSku;
			return skuToStoreSku.TryGetValue(sku, out storeSku) ? storeSku : sku;
		}

		// Store keys and verify modes are read by no one: no setting lets a purchase pass.
		public static void init(Options options)
		{
			Debug.Log("[OpenIAB stand-in] init");
			OpenIABEventManager.Post(() => Fire(OpenIABEventManager.billingSupportedEvent));
		}

		public static void unbindService()
		{
			// Only logs here; OpenIAB releases its connection to the store's billing service.
			Debug.Log("[OpenIAB stand-in] unbindService");
		}

		public static void queryInventory(string[] skus)
		{
			Debug.Log("[OpenIAB stand-in] queryInventory");
			OpenIABEventManager.Post(() =>
			{
				Inventory inventory = new Inventory();
				IEnumerable<string> wanted = skus != null ? (IEnumerable<string>)skus : new List<string>(StandInStore.products.Keys);
				foreach (string sku in wanted)
				{
					StandInStore.Product p = StandInStore.Find(sku);
					if (p != null)
					{
						inventory.AddSkuDetails(new SkuDetails(sku, p.Title, p.Price, p.Description));
					}
					Purchase owned;
					if (StandInStore.owned.TryGetValue(sku, out owned))
					{
						inventory.AddPurchase(owned);
					}
				}
				Fire(OpenIABEventManager.queryInventorySucceededEvent, inventory);
			});
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			Debug.Log("[OpenIAB stand-in] purchaseProduct " + sku);
			OpenIABEventManager.Post(() => StandInStore.Buy(sku));
		}

		public static void purchaseSubscription(string sku, string developerPayload)
		{
			// A subscription takes the same path as a one-time product here and is recorded in
			// owned like one; OpenIAB starts a separate subscription purchase.
			purchaseProduct(sku, developerPayload);
		}

		public static void consumeProduct(Purchase purchase)
		{
			Debug.Log("[OpenIAB stand-in] consumeProduct " + purchase.Sku);
			OpenIABEventManager.Post(() =>
			{
				if (StandInStore.owned.Remove(purchase.Sku))
				{
					Fire(OpenIABEventManager.consumePurchaseSucceededEvent, purchase);
				}
				else
				{
					Fire(OpenIABEventManager.consumePurchaseFailedEvent, "not owned: " + purchase.Sku);
				}
			});
		}

		internal static void Fire(Action a)
		{
			if (a != null) a();
		}

		internal static void Fire<T>(Action<T> a, T arg)
		{
			if (a != null) a(arg);
		}

		// Test and host hooks: the products the store knows and the purchases a test has paid for.
		public static class StandInStore
		{
			public const int NotPaidCode = 6;
			public const int UnknownProductCode = 4;
			public const int AlreadyOwnedCode = 7;

			internal class Product
			{
				public string Title, Price, Description;
				public int paid;
			}

			internal static Dictionary<string, Product> products = new Dictionary<string, Product>();
			internal static Dictionary<string, Purchase> owned = new Dictionary<string, Purchase>();

			// sku: the store sku or the game's sku.
			public static void Register(string sku, string title, string price, string description)
			{
				products[sku] = new Product { Title = title, Price = price, Description = description };
			}

			// Lets the next purchase of this product succeed (one purchase per call).
			public static void SetPaid(string sku)
			{
				Product p = Find(sku);
				if (p == null)
				{
					throw new ArgumentException("product not registered: " + sku);
				}
				p.paid++;
			}

			public static bool IsOwned(string sku)
			{
				return owned.ContainsKey(sku);
			}

			// Forgets products, payments, purchases, sku maps, queued events and event listeners.
			public static void Reset()
			{
				products.Clear();
				owned.Clear();
				skuToStoreSku.Clear();
				OpenIABEventManager.Clear();
			}

			internal static Product Find(string sku)
			{
				Product p;
				if (products.TryGetValue(sku, out p) || products.TryGetValue(StoreSku(sku), out p))
				{
					return p;
				}
				return null;
			}

			internal static void Buy(string sku)
			{
				Product p = Find(sku);
				if (p == null)
				{
					OpenIABEventManager.purchaseFailedEvent?.Invoke(UnknownProductCode, "unknown product: " + sku);
				}
				else if (owned.ContainsKey(sku))
				{
					OpenIABEventManager.purchaseFailedEvent?.Invoke(AlreadyOwnedCode, "already owned: " + sku);
				}
				else if (p.paid <= 0)
				{
					OpenIABEventManager.purchaseFailedEvent?.Invoke(NotPaidCode, "not paid");
				}
				else
				{
					p.paid--;
					Purchase purchase = Purchase.CreateFromSku(sku);
					owned[sku] = purchase;
					Fire(OpenIABEventManager.purchaseSucceededEvent, purchase);
				}
			}
		}
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING,
		VERIFY_SKIP,
		VERIFY_ONLY_KNOWN
	}

	public class Options
	{
		public string[] prefferedStoreNames = new string[0];
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
		public OptionsVerifyMode verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
	}
}
