using UnityEngine;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// A footer class that holds all the data for CPDataFooter. 
    /// </summary>
    public class CPDataFooter
    {
        #region Parameters

        /// <summary>
        /// footerText footer text of the footer.
        /// </summary>
        /// <value>
        /// It is the field that holds the text of the footer and it will be shown in the footer block at the end of the About Us Page.
        /// </value>
        public readonly string footerText;

        /// <summary>
        /// footerBGColor Color of the the footer backgroand.
        /// </summary>
        /// <value>
        /// The field which holds the Color of the footer background.
        /// </value>
        public readonly Color32 footerBGColor;

        #endregion
    }
}
