using System;
using FullSerializer;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// The root backend payload. Fields are readonly and populated by the FullSerializer when the
    /// payload is deserialized.
    /// </summary>
    public class CPData
    {
        #region Parameters
        /// <summary>
        /// One serializer is shared by all calls from this static field.
        /// </summary>
        private static readonly fsSerializer _serializer = new fsSerializer();

        /// <summary>
        /// crosspromotionModules is array type field to know which cross promotion modules should be shown
        /// </summary>
        public readonly string[] crosspromotionModules;
        /// <summary>
        /// settingsModules is array type field to know which modules should be shown on the settings
        /// </summary>
        public readonly string[] settingsModules;
        /// <summary>
        /// aboutUs is reference to object which contain all data (CPDataAboutus) about about us web page
        /// </summary>
        public readonly CPDataAboutUs aboutUs = new CPDataAboutUs();
        /// <summary>
        ///  promoPage is reference to object which contain all data (CPDataPromoPage)about promo web page
        /// </summary>
        public readonly CPDataPromoPage promoPage = new CPDataPromoPage();
        /// <summary>
        /// newsPage is reference to object which contain all data (CPDataNewsPage) about news web page
        /// </summary>
        public readonly CPDataNewsPage newsPage = new CPDataNewsPage();
        #endregion

        #region Methods
        /// <summary>  
        /// this method convert json string to type CPData 
        /// </summary>
        /// <param name="type">the type of json string to deserialize (in this case is CPData type)</param>  
        /// <param name="serializedState">the json string to deserialize</param> 
        public static object Deserialize(Type type, string serializedState)
        {
            // A failed parse or a payload that doesn't fit the type throws.
            fsData data = fsJsonParser.Parse(serializedState);

            object deserialized = null;
            _serializer.TryDeserialize(data, type, ref deserialized).AssertSuccessWithoutWarnings();

            return deserialized;
        }
        #endregion
    }
}
