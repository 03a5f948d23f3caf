/*
 * Struct recording whether an item is wrapped, its WrapEffectType and an SVG index.
 */
namespace DRATEREX.Town.Core
{
	public struct EffectSaveData
	{
		public bool IsWrapped;
		public WrapEffectType WrapType;
		public int WrapSVGIndex;
	}
}
