using System;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// A support class that holds all the data for CPDataSupport. 
    /// </summary>
    [Serializable]
    public class CPDataSupport
    {
        #region Parameters
        /// <summary>
        /// buttonText title text of the Support on buttton.
        /// </summary>
        /// /// <value>
        /// It is the field that holds the title text of the support on the support website button.
        /// </value>
        public readonly string buttonText;
        /// <summary>
        /// Url url address of the the website of the Support.
        /// </summary>
        /// <value>
        /// The field which holds the url address of the website of the support.
        /// </value>
        public readonly string url;
        #endregion

    }
}
