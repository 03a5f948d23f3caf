/*
 * Save record for an animal item. The constructor assigns the shared item fields from a base
 * record, and the extra fields hold the animal's type, hair, hair color, costume and last dock
 * position.
 */
namespace DRATEREX.Town.Core {

    public class AnimalSaveData : ItemSaveData {
		public AnimalType animalType;
		public AnimalHairType hairType;
		public AnimalHairColorType hairColorType;
		public AnimalCostumeType costumeType;
		public int lastDockPosition;

		public AnimalSaveData(ItemSaveData baseData) : base(baseData) {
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
