using UnityEngine;


namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// This saves the backend data from the cross promotion, since we get it before
    /// the cross promotion module has arrived
    /// </summary>
    public static class CPBackendData
    {
        //model of the json data
        private static string cpJsonData;

        /// <summary>
        /// This holds the raw json that arrives before the modules exist. CPManager feeds it to the
        /// data manager once all modules are loaded.
        /// </summary>
        public static string CpJsonData
        {
            get
            {
                // Every read logs the whole json.
                Debug.Log(cpJsonData);
                return cpJsonData; }
            set { cpJsonData = value; }
        }
        
        
    }

}
