using System;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// A information class that holds all the data for CPDataInformation. 
    /// </summary>
    [Serializable]
    public class CPDataInformation
    {
        #region Parameters
        /// <summary>
        ///  informationText information text.
        /// </summary>
        /// <value>
        /// It is the field that holds the information text and it will be shown in the about us page.
        /// </value>
        public readonly string informationText;
        #endregion

    }
}
