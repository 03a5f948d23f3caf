namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The toy store stage: its background, its curtain and its speaker.
    /// </summary>
    public class ToyStoreStageSaveData : SaveData
    {
        public int BackgroundIndex;
        public bool CurtainOpen;
        public bool SpeakerOn;

        public ToyStoreStageSaveData()
        {
        }

        public ToyStoreStageSaveData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
            LocationId = baseData.LocationId;
            DefaultLocationId = baseData.DefaultLocationId;
        }
    }
}
