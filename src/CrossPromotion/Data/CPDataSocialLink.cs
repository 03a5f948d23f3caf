using UnityEngine;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// socialImage is the source path; socialImageSprite holds the loaded image.
    /// </summary>
    public class CPDataSocialLink
    {
        #region Parameters

        /// <summary>
        /// SocialImage path of image that should be put in social block
        /// </summary>
        public readonly string socialImage;
        public Sprite socialImageSprite;
        /// <summary>
        /// Url url address of the social link
        /// </summary>
        public readonly string url;

        #endregion

    }
}
