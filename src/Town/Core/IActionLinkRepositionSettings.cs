/*
 * Defines two reposition enums, an alignment with four sides and a mode from None to
 * ToInsideRandom. A serializable struct pairs one of each.
 */
namespace DRATEREX.Town.Core
{
	public enum ActionAreaLinkRepositionAlignment
	{
		Bottom,
		Top,
		Left,
		Right
	}

	public enum ActionAreaLinkRepositionMode
	{
		None,
		ToEdge,
		ToInside,
		ToInsideRandom
	}

	/// <summary>
	/// Both fields default to 0, so a new struct means Bottom alignment with mode None.
	/// </summary>
	[System.Serializable]
	public struct ActionAreaLinkRepositionSettings
	{
		public ActionAreaLinkRepositionMode repositionMode;
		public ActionAreaLinkRepositionAlignment repositionAlignment;
	}
}
