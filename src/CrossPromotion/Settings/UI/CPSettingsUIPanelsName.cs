/*
 * Lowercase names of settings panels, compared with lowercased module type names such as SFX
 * becoming sfx.
 */
namespace DRATEREX.CrossPromotion.Settings.UI
{
	public class CPSettingsUIPanelsName 
    {
        public const string SFXUIPanel = "sfx";
        public const string MusicUIPanel = "music";
        public const string ShowCrossPromotionUIPanel = "ads";
        public const string ResetGamePromotionUIPanel = "resetgame";
    }
}
