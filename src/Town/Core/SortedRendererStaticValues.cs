/*
 * Shared sorting layer names and sorting-order constants for the renderer sorting code.
 */
namespace DRATEREX.Town.Core {

	public class SortedRendererStaticValues {
		public const string SortingLayerBackground = "Background";
		public const string SortingLayerRangePrefix = "Range_";
		public const string SortingLayerDock = "Dock";
		public const string SortingLayerFrontPlan = "FrontPlan";
		public const string SortingLayerUI = "UI";

		public const int SortingLayerRangeCount = 4;
		public const int SortingOrderLevelScreenMax = 2048;
		public const int SortingOrderMax = 32667;
		/// <summary>
		/// 466 levels spaced 70 apart reach at most 32620, which is below SortingOrderMax.
		/// </summary>
		public const int SortingOrderLevelCount = 466;
		public const int SortingOrderDistancePerLevel = 70;
		public const int SortingOrderDistancePerCharacter = 1;
		public const int CharacterLimit = 70;
	}

}
