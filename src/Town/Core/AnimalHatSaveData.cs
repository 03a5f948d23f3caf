/*
 * Save record for a hat item. The constructor takes a base item record, assigns its shared fields,
 * and the class adds an integer hat type.
 */
namespace DRATEREX.Town.Core {
    public class AnimalHatSaveData : ItemSaveData {
		public int hatType;


		/// <summary>
		/// Both the base constructor and the assignments below receive the same baseData.
		/// </summary>
		public AnimalHatSaveData(ItemSaveData baseData) : base(baseData) {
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
