namespace IAP
{
	/// <summary>
	/// The game's products; a store product's sku is the member name. Undefined and NONE are one
	/// value, 0, meaning no product: an unset SKU, and the idle value of a purchase in progress.
	/// </summary>
	public enum IAPSKU
	{
		Undefined = 0,
		NONE = Undefined,
		Diamonds1,
		Diamonds2,
		Diamonds3,
		DoubleCoins,
		RemoveAds,
		RecoverStamina,
		SaleNewPack,
		SaleAWPPack,
		SaleEpicPack,
	}
}
