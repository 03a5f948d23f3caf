using System;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// A privacy policy class that holds all the data for CPDataPrivacyPolicy. 
    /// </summary>
    [Serializable]
    public class CPDataPrivacyPolicy
    {
        #region Parameters
        /// <summary>
        /// buttonText title text of the privacy policy on buttton.
        /// </summary>
        /// /// <value>
        /// It is the field that holds the title text of the privacy policy on the privacy policy website button.
        /// </value>
        public readonly string buttonText;
        /// <summary>
        /// Url url address of the the website of the privacy policy.
        /// </summary>
        /// <value>
        /// The field which holds the url address of the website of the privacy policy.
        /// </value>
        public readonly string url;
        #endregion

    }
}
