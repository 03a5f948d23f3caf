namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// Inherits the block's button, image and color fields, then adds the learn-more text and link.
    /// </summary>
    public class CPDataLearnMoreAboutBlock : CPDataAboutUsBlock
    {
        #region Parameters
        public readonly string learnMoreAboutTitle;
        public readonly string learnMoreAboutDescription;
        public readonly string urlLearnMoreAbout;
        #endregion
    }
}
