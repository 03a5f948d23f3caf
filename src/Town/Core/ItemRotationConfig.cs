/*
 * Serializable struct that pairs an ItemRotationType with a Y rotation float.
 */
namespace DRATEREX.Town.Core
{
	[System.Serializable]
	public struct ItemRotationConfig
	{
		public ItemRotationType itemRotationType;
		public float rotationY;
	}
}
