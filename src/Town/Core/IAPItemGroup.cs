/*
 * Serializable struct that pairs a Games value with an array of IAPItem.
 */
namespace DRATEREX.Town.Core
{
	[System.Serializable]
	public struct IAPItemGroup
	{
		public Games GameType;
		public IAPItem[] items;
	}
}
