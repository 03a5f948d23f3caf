using UnityEngine;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// The news page payload: the page's address, its banner and its pop-up message.
    /// newsPageImage is the banner's source; newsPageSprite holds the loaded image.
    /// </summary>
    public class CPDataNewsPage
    {
        #region Parameters
        public readonly string newsPageURL;
        public readonly string newsPageImage;
        public Sprite newsPageSprite;
        /// <summary>
        /// The banner's speech bubble; empty hides the bubble.
        /// </summary>
        public readonly string buttonText;
        public readonly CPDataPopUpMessage popUpMsg = new CPDataPopUpMessage();
        #endregion
    }
}
