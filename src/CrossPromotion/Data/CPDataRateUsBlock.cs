namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// A rate us class that holds all the data for CPDataRateUsBlock. 
    /// </summary>
    public class CPDataRateUsBlock : CPDataAboutUsBlock
    {
        #region Parameters
        /// <summary>
        /// urlRateUs url address of the the website after clicking on the button for CPDataRateUsBlock.
        /// </summary>
        /// <value>
        /// The field which holds the url address of the website for rate us block.
        /// </value>
        public readonly string urlRateUs;
        /// <summary>
        /// rateUsDescription description text for  CPDataRateUsBlock.
        /// </summary>
        /// <value>
        /// It is the field that holds the description text for rate us block.
        /// </value>
        public readonly string rateUsDescription;
        /// <summary>
        /// rateUsTitle title text for  CPDataRateUsBlock.
        /// </summary>
        /// <value>
        /// It is the field that holds the title text for rate us block.
        /// </value>
        public readonly string rateUsTitle;
        #endregion

    }
}
