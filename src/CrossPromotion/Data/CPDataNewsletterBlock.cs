namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// Inherits the block's button, image and color fields, then adds newsletter text and link.
    /// </summary>
    public class CPDataNewsletterBlock : CPDataAboutUsBlock
    {
        #region Parameters
        /// <summary>
        ///  newsletterTitle title text of the Newsletter block.
        /// </summary>
        /// <value>
        /// It is the field that holds the title text of the Newsletter block.
        /// </value>
        public readonly string newsletterTitle;
        /// <summary>
        /// urlNewsletter url address of the the Newsletter block.
        /// </summary>
        /// <value>
        /// The field which holds the url address of the website of the Newsletter block.
        /// </value>
        public readonly string urlNewsletter;
        /// <summary>
        ///  newsletterDescription description text of the Newsletter block.
        /// </summary>
        /// <value>
        /// It is the field that holds the description text of the Newsletter block.
        /// </value>
        public readonly string newsletterDescription;
        #endregion

    }
}
