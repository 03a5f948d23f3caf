using System;

namespace DRATEREX.Base.GameSettings.Core
{
    /// <summary>
    /// The player's switches; everything is on until the player turns it off.
    /// </summary>
    [Serializable]
    public class DPGameSettingsData
    {
        public bool musicEnabled = true;
        public bool sfxEnabled = true;
        public bool adsEnabled = true;
        public bool customEnabled = true;
    }
}
