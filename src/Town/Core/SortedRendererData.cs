/*
 * Stores a renderer's base sorting order, with an optional shift of whole levels, each worth 70
 * orders. The shift is added on read and removed on write, so the stored field holds the unshifted
 * value. OnValidate copies the shifted result into shiftedBaseSortingOrder.
 */
using EasyEditor;
using UnityEngine;

namespace DRATEREX.Town.Core {
	public class SortedRendererData : MonoBehaviour {
		
		[Message(text = "Be careful! This option allows you to add multiple sorting levels to baseSortingOrder. It might result with a broken rendering order of your item. It should be used only if other solutions were unsuccessful.", messageType = MessageType.Warning, id = "isSortingShiftingEnabled", value = true)]
        [SerializeField]
		public bool isSortingShiftingEnabled;

		[Visibility("isSortingShiftingEnabled", true)]
		public int sortingOrderLevelsToShift;
		
		[Visibility("isSortingShiftingEnabled", true)]
		[SerializeField]
		[ReadOnly]
		private int shiftedBaseSortingOrder;
		
		[SerializeField]
		private int baseSortingOrder = int.MinValue;
		public int BaseSortingOrder {
			get {
				int sortingOrder = baseSortingOrder;
				if(isSortingShiftingEnabled) {
					sortingOrder += sortingOrderLevelsToShift * SortedRendererStaticValues.SortingOrderDistancePerLevel;
				}
				return sortingOrder;
			}
			set {
				// Example: with 2 levels, writing 100 stores -40 and reading gives 100 again.
				// Toggling the flag afterwards changes what is read.
				baseSortingOrder = value;
				if(isSortingShiftingEnabled) {
					baseSortingOrder -= sortingOrderLevelsToShift * SortedRendererStaticValues.SortingOrderDistancePerLevel;
				}
			}
		}

		void OnValidate() {
			if(isSortingShiftingEnabled) {
				shiftedBaseSortingOrder = BaseSortingOrder;
			}
		}
	}
}
