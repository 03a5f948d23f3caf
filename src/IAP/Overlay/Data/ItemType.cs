namespace DRATEREX.IAP.Overlay.Data
{
	/// <summary>
	/// Consumable is 0, the default for an unset ItemType field.
	/// </summary>
	public enum ItemType
	{
		Consumable,		// can be purchased many times
		NonConsumable,	// once purchased, can never be purchased again
		Subscription	// one-time purchase that provide access to some content for a subscription period (monthly, yearly etc.)
	}
}
