using UnityEngine;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// Base for about-us blocks. The string image fields are sources, and the Sprite fields receive
    /// the loaded images.
    /// </summary>
    public class CPDataAboutUsBlock
    {
        #region Parameters
        /// <summary>
        /// buttonText button text of the block
        /// </summary>
        /// <value>
        /// It is the field that holds the title text of the block.
        /// </value>
        public readonly string buttonText;
        /// <summary>
        /// frontImage is a image that is visible on block
        /// </summary>
        public readonly string frontImage;
        public Sprite frontSprite;
        /// <summary>
        /// buttonColor is a color of the block's button
        /// </summary>
        public readonly Color32 buttonColor;
        /// <summary>
        /// bgImage is a background image of the block
        /// </summary>
        public readonly string bgImage;
        public Sprite bgSprite;
        #endregion
    }
}
