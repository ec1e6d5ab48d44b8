/*
 * Runtime view of one purchasable item that copies the configured IAPBase fields and adds the
 * resolved store SKU, purchase state and store-reported details. Ownership is saved in PlayerPrefs
 * per SKU and counts only for non-consumable items.
 */
using UnityEngine;
using System;
using IAP;
using System.Text.RegularExpressions;
using OnePF;

namespace IAP
{
	[System.Serializable]
	public class IAPInfo : IAPBase
	{
		public string	RealStoreSku;
		public bool		IsPurchased;
		public IapDetails	Details;

		/// <summary>
		/// Copies the fields one by one; RealStoreSku, IsPurchased and Details keep their defaults.
		/// </summary>
		public IAPInfo(IAPBase iap)
		{
			SKU = iap.SKU;
			NonConsumable = iap.NonConsumable;
			Subscription = iap.Subscription;
			SpriteName = iap.SpriteName;
			Invisible = iap.Invisible;
		}

		public bool IsOwned
		{
			// Both the saved flag and NonConsumable must hold, so a consumable never reads as
			// owned even if a flag was saved.
			get { return PlayerPrefs.GetInt("IAP_" + Sku, 0) == 1 && NonConsumable; }
			// Setting true on a consumable writes 0, which clears any earlier flag.
			set { PlayerPrefs.SetInt("IAP_" + Sku, NonConsumable && value ? 1 : 0); }
		}

		public class IapDetails
		{
			private const RegexOptions t_flags = RegexOptions.Singleline | RegexOptions.IgnoreCase;
			private readonly string _Sku;
			private readonly string _Price;
			private readonly string _Title;
			private readonly string _Description;

			public IapDetails(string sku)
			{
				_Sku = sku;
			}

			public IapDetails(string sku, string price, string title, string description)
			{
				_Sku = sku;
				_Price = price;
				_Title = title;
				_Description = description;
			}

			public string Sku
			{
				get { return _Sku; }
			}

			public string Price
			{
				get { return _Price; }
			}

			public string Title
			{
				// Greedy match with Singleline removes everything from the first '(' to the last
				// ')', e.g. "Gold Pack (My Game)" becomes "Gold Pack"; a null title from the
				// one-argument constructor makes Replace throw.
				get { return new Regex(@"(\(.*\))", t_flags).Replace(_Title, string.Empty).Trim(); }
			}

			public string Description
			{
				get { return _Description; }
			}

			public static explicit operator IapDetails(OnePF.SkuDetails o)
			{
				return new IapDetails(o.Sku, o.Price, o.Title, o.Description);
			}

			/// <summary>
			/// Converts the IAP-namespace SkuDetails, whose Sku is the enum name.
			/// </summary>
			public static explicit operator IapDetails(SkuDetails o)
			{
				return new IapDetails(o.Sku, o.Price, o.Title, o.Description);
			}
		}
	}
}
