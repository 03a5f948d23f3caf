/*
 * Module identifiers compared with entries of the backend's crosspromotionModules list to decide
 * whether each module may show.
 */
namespace DRATEREX.CrossPromotion
{
    public class CPModulesBackEndNames
    {
        public const string NewsModule = "newsModule";
        public const string PromotionModule = "promotionModule";
    }
}
