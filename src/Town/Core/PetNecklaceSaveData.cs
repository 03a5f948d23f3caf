/*
 * Save record for a necklace item. The constructor takes a base item record, assigns its shared
 * fields, and the class adds an integer necklace type.
 */
namespace DRATEREX.Town.Core {
    public class PetNecklaceSaveData : ItemSaveData {
		public int necklaceType;


		/// <summary>
		/// Both the base constructor and the assignments below receive the same baseData.
		/// </summary>
		public PetNecklaceSaveData(ItemSaveData baseData) : base(baseData) {
			UniqueId = baseData.UniqueId;
			DefaultLocationId = baseData.DefaultLocationId;
			ItemId = baseData.ItemId;
			LocationId = baseData.LocationId;
			Position = baseData.Position;
			LocalPosition = baseData.LocalPosition;
			EffectSaveData = baseData.EffectSaveData;
		}
	}
}
