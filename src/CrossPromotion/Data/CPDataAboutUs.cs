using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// The about-us page payload. The Sprite fields are not part of the backend text and are filled
    /// in at runtime once images load.
    /// </summary>
    public class CPDataAboutUs
    {
        #region Parameters
        /// <summary>
        /// headerImage is reference to our header image
        /// </summary>
        public readonly string headerImage;
        /// <summary>
        /// headerImageTitle is a field to check if Title is inside given Header image.
        /// </summary>
        public readonly string headerImageTitle;

        /// <summary>
        /// Populated from headerImage at runtime rather than by the payload.
        /// </summary>
        public Sprite headerSprite;

        /// <summary>
        /// headerBackgroundColor is a field to set Background color beside given Header image.
        /// </summary>
        public readonly Color32 headerBackgroundColor;

        /// <summary>
        /// rateUsBlock is an refrence to object of type CPDataRateUsBlock
        /// </summary>
        public readonly CPDataRateUsBlock rateUsBlock;

        /// <summary>
        /// connectWithPandaTitle is a title for social media buttons.Should be empty if we don't need them.
        /// </summary>
        public readonly string connectWithPandaTitle;

        /// <summary>
        /// connectWithPandaDescription is used if we don't need title for button
        /// </summary>
        public readonly string connectWithPandaDescription;

        /// <summary>
        /// socialLinks is a list of all our social links where every item added to the list is the type of CPDataSocialLink
        /// </summary>
        public readonly List<CPDataSocialLink> socialLinks;

        /// <summary>
        /// newsletterBlock is an reference to object of type CPDataNewsletterBlock which contain all data about newsletter block
        /// </summary>
        public readonly CPDataNewsletterBlock newsletterBlock;

        /// <summary>
        /// learnMoreAboutBlock is an reference to object of type CPDataLearnMoreAboutBlock which contain all data about learn more block of about page
        /// </summary>
        public readonly CPDataLearnMoreAboutBlock learnMoreAboutBlock;

        /// <summary>
        /// footer is an reference to object of type CPDataFooter which contain all data about footer block
        /// </summary>
        public readonly CPDataFooter footer;

        /// <summary>
        /// aboutUsBlocks are used to add blocks to the main about us page
        /// </summary>
        public readonly string[] aboutUsBlocks;

        /// <summary>
        /// aboutUsUrl is a url web page for about us button
        /// </summary>
        public readonly string aboutUsUrl;

        /// <summary>
        /// privacyPolicy is a reference to object of type CPDataPrivacyPolicy.
        /// </summary>
        /// <value>
        /// It is used for accesing the privacy policy block elements.
        /// </value>
        public readonly CPDataPrivacyPolicy privacyPolicy;

        /// <summary>
        /// support is a reference to object of type CPDataSupport.
        /// </summary>
        /// <value>
        /// It is used for accesing the support block elements.
        /// </value>
        public readonly CPDataSupport support;
        /// <summary>
        ///  information is a reference to object of type CPDataInformation.
        /// </summary>
        /// <value>
        /// It is used for accesing the information block elements.
        /// </value>
        public readonly CPDataInformation information;
        #endregion

    }
}
