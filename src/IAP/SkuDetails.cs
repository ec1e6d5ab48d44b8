/*
 * Store-reported price and text for one item, keyed by the IAPSKU enum and convertible from the
 * OnePF type.
 */
using IAP;
using OnePF;

namespace IAP
{
	[System.Serializable]
	public class SkuDetails
	{
		public IAPSKU	SKU;
		public string	Price;
		public string	Title;
		public string	Description;

		public SkuDetails(string sku, string price, string title, string description)
		{
			// The parse is case-sensitive; a name that matches no member throws ArgumentException.
			SKU = (IAPSKU)System.Enum.Parse(typeof(IAPSKU), sku);
			Price = price;
			Title = title;
			Description = description;
		}

		public string Sku
		{
			get { return SKU.ToString(); }
		}

		public static explicit operator SkuDetails(OnePF.SkuDetails o)
		{
			return new SkuDetails(o.Sku, o.Price, o.Title, o.Description);
		}
	}
}
