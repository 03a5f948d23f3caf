namespace DRATEREX.Base.GameSettings
{
    /// <summary>
    /// The rows of the settings panel; the lower-case names are the panels' names.
    /// </summary>
    public enum DPGameSettingsModuleType
    {
        MUSIC,
        SFX,
        ADS,
        CUSTOM,
        RESETGAME,
        RESETIAP
    }
}
