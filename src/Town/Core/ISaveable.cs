/*
 * Interface for saveable objects: it returns a SaveableObject, SaveData and HierarchyData, and
 * applies a given SaveData.
 */
namespace DRATEREX.Town.Core
{
	public interface ISaveable
	{
		SaveableObject GetSaveableObject ();
		SaveData GetSaveData ();
		void ApplySaveData (SaveData data);
		HierarchyData	GetHierarchyData ();
	}
}
