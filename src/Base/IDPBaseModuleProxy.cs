namespace DRATEREX.Base
{
    /// <summary>
    /// A module that DPBase loads when the framework starts, and asks whether it is on screen.
    /// </summary>
    public interface IDPBaseModuleProxy : IDPBaseProxy
    {
        string GetModuleKey();
        bool IsModuleOnScreen();
        void LoadAndInitializeModule();
    }
}
