using UnityEngine;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// The pop-up message of a news or promo page. image is the source; imageSprite holds the
    /// loaded image, null when the payload names none.
    /// </summary>
    public class CPDataPopUpMessage
    {
        #region Parameters
        public readonly string image;
        public Sprite imageSprite;
        public readonly string text;
        /// <summary>
        /// The pages' data managers read this flag each their own way.
        /// </summary>
        public readonly bool hide;
        #endregion
    }
}
