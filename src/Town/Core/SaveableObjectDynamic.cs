namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A saveable object that the game creates and removes while it runs: it gets a new unique id
    /// when it starts without save data.
    /// </summary>
    public class SaveableObjectDynamic : SaveableObject
    {
        protected override SaveData NewSaveData()
        {
            SaveData data = new SaveData();
            data.UniqueId = UniqueIDGenerator.GenerateUniqueID();
            return data;
        }
    }
}
