/*
 * Serializable settings for one purchasable item, keyed by an IAPSKU enum value.
 */
namespace IAP
{
	[System.Serializable]
	public class IAPBase
	{
		public IAPSKU	SKU;
		public bool		NonConsumable;
		public bool		Subscription;
		public string	SpriteName;
		public bool		Invisible;

		/// <summary>
		/// Enum member name; IAPInfo builds its saved-ownership key from it.
		/// </summary>
		public string Sku
		{
			get { return SKU.ToString(); }
		}
	}
}
