/*
 * Maps a world position to a sorting layer and order. The camera controller's
 * WorldToClosestFloorportPoint turns the position into a y value. That value is split into five
 * bands named Range_00 to Range_04, and the part within a band becomes a level from 0 to 466,
 * spaced 70 orders apart. All working values live in static fields that every call overwrites.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
	public struct SortedRendererCoordinates {
		public int sortingLayerValue;
		public int sortingOrder;

		public SortedRendererCoordinates(int sortingLayerValue, int sortingOrder) {
			this.sortingLayerValue = sortingLayerValue;
			this.sortingOrder = sortingOrder;
		}
	}

	public class SortedRendererCalculator : MonoBehaviour {

		/// <summary>
		/// As a struct, this field is returned as a copy to each caller even though it is reused.
		/// </summary>
		private static SortedRendererCoordinates coordinates;
		
		private static float verticalViewPosition;
		
		private static float verticalFactor;
		private static int sortingLayerRangeIndex;
		private static string sortingLayerRangeSuffix;
		private static string sortingLayerRangeName;

		
		private static int sortingOrderLevel;
		private static int sortingOrder;


		public static SortedRendererCoordinates GetSortingCoordinatesInLocation(Vector2 position) {
			
			verticalViewPosition = LocalSceneManager.Instance.CameraController.WorldToClosestFloorportPoint(position).y;

			coordinates.sortingLayerValue = GetSortingLayerValue(verticalViewPosition);
			coordinates.sortingOrder = GetSortingOrder(verticalViewPosition);

			return coordinates;
		}

		private static int GetSortingLayerValue(float position) {
			verticalFactor = (1f - position) * 5;
			
			// Example: y 0.3 gives factor 3.5, index 3 and name Range_03. A y at or above 1 gives
			// index 0, and a y below 0.2 gives index 4. The clamp keeps the index under 10, so the
			// zero padding always applies.
			sortingLayerRangeIndex = Mathf.Clamp(Mathf.FloorToInt(verticalFactor), 0, 4);
			sortingLayerRangeSuffix = sortingLayerRangeIndex >= 10 ? "" : "0";
			sortingLayerRangeSuffix += sortingLayerRangeIndex.ToString();
			
			sortingLayerRangeName = SortedRendererStaticValues.SortingLayerRangePrefix+sortingLayerRangeSuffix;
			
			return SortingLayer.GetLayerValueFromName(sortingLayerRangeName);
		}

		/// <summary>
		/// Position within its band, from the same factor as the layer index, so the band bottom
		/// gets the most levels. Example: 0.05 gives factor 4.75 in band 4, level
		/// floor(0.75*466) = 349, order 349*70 = 24430.
		/// </summary>
		private static int GetSortingOrder(float position) {
			verticalFactor = (1f - position) * 5;
			
			sortingOrderLevel = (int)Mathf.Floor((verticalFactor - Mathf.Clamp(Mathf.FloorToInt(verticalFactor), 0, 4)) * SortedRendererStaticValues.SortingOrderLevelCount);
			// Below y 0 the fraction passes 1 and the clamp caps the level at 466, which is order
			// 32620. Above y 1 the negative fraction clamps to level 0.
			sortingOrderLevel = Mathf.Clamp(sortingOrderLevel, 0, SortedRendererStaticValues.SortingOrderLevelCount);
			
			sortingOrder = sortingOrderLevel * SortedRendererStaticValues.SortingOrderDistancePerLevel;
			return sortingOrder;
		}

		public static int GetAreaSortingOrderRange(Bounds areabounds) {
			
			float minPosition = LocalSceneManager.Instance.CameraController.WorldToClosestFloorportPoint(areabounds.min).y;
			float maxPosition = LocalSceneManager.Instance.CameraController.WorldToClosestFloorportPoint(areabounds.max).y;
			
			// A lower y gives the larger order, so the bounds' max y yields the smaller one.
			// Example: y 0.55 and y 0.45 both lie in band 2 with levels 116 and 349, giving 24430
			// - 8120 = 16310.
			int minSortingOrder = GetSortingOrder(maxPosition);
			int maxSortingOrder = GetSortingOrder(minPosition);
			
			return Mathf.Abs(maxSortingOrder - minSortingOrder);
		}

	}
}
