using DRATEREX.Base;
using DRATEREX.Base.Language;
using DRATEREX.CrossPromotion.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// Custom localized DPSnippet for our cross promotion
    /// </summary>
    public class DPBaseLanguageTextSnippetCrossPromotion : DPBaseLanguageTextSnippet
    {
        //Should always localized the text
        public bool alwaysLocalized;


        //localize the text if we have no data from the backend
        protected override void Start()
        {
            //does the dataManager has data
            if (!CPDataManager.HasDataBeenLoaded && !alwaysLocalized)
            {
                //localize it 
                base.Start();
            }
            else if(alwaysLocalized )
            {
                // Localize when alwaysLocalized is set or no backend data has loaded. Otherwise
                // keep the text the promo data already wrote.
                base.Start();
            }
            
            //else is already set from the promo
        }

        /// <summary>
        /// Return the module key from our cp module
        /// </summary>
        /// <returns></returns>
        protected override string GetModuleKey()
        {
            // This must equal the key CPManager uses to load the module language.
            return "DPCrosspromotion";
        }
    } 
}
