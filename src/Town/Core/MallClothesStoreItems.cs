namespace DRATEREX.Town.Core
{
	/// <summary>
	/// The only scene item enum in this set that names 0, as Empty.
	/// </summary>
	public enum MallClothesStoreItems
	{
		Empty = 0,		// Do not remove unless you are prepared to remap all ids
		PottedPlant2 = 1
	}
}
