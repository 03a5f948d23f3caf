using UnityEngine;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// The promo page payload: the page's address, its banner and its pop-up message.
    /// promoImage is the banner's source; promoSprite holds the loaded image.
    /// </summary>
    public class CPDataPromoPage
    {
        #region Parameters
        public readonly string promoPageUrl;
        public readonly string promoImage;
        public Sprite promoSprite;
        public readonly CPDataPopUpMessage popUpMsg = new CPDataPopUpMessage();
        #endregion
    }
}
