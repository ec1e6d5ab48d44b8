namespace IAP
{
	/// <summary>
	/// The stores a product entry may name; Null (0) is an unset store.
	/// </summary>
	public enum IAPStore
	{
		Null = 0,
		Google,
	}
}
