namespace DRATEREX.Base
{
    /// <summary>
    /// What the framework is told about how the app shows its overlays.
    /// </summary>
    public class DPInformationDataMessage
    {
        /// <summary>
        /// The normal overlay loads every cross-promotion module; the lowis one only about-us and settings.
        /// </summary>
        public enum OverlayModeTypes
        {
            IsNormalModule,
            IsLowisModule
        }
    }
}
