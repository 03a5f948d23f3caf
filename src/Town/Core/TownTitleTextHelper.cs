/*
 * Returns the title text in the given language, as one fixed string per listed language. It holds
 * no state, so GetTitleText needs no setup before it is called.
 */
using DRATEREX.Base.Language;

namespace DRATEREX.Town.Core
{
    public class TownTitleTextHelper
    {
        /// <summary>
        /// Each case returns a literal, so a language without its own case here shows the default
        /// text.
        /// </summary>
        public static string GetTitleText(DPBaseLanguage language)
        {
            switch (language)
            {
                case DPBaseLanguage.English:
                    return "Town: Mall";

                case DPBaseLanguage.ChineseSimplified:
                    return "小镇：商场";

                case DPBaseLanguage.ChineseTraditional:
                    return "城鎮：商場";

                case DPBaseLanguage.Danish:
                    return "By: Indkøbscenter";

                case DPBaseLanguage.Dutch:
                    return "Stad: Winkelcentrum";

                case DPBaseLanguage.French:
                    return "Ville: Shopping";

                case DPBaseLanguage.German:
                    return "Stadt: Geschäfte";

                case DPBaseLanguage.Indonesian:
                    return "Kota: Mal";

                case DPBaseLanguage.Italian:
                    return "Città: Negozi";

                case DPBaseLanguage.Japanese:
                    return "タウン: モール";

                case DPBaseLanguage.Korean:
                    return "도시: 쇼핑 센터";

                case DPBaseLanguage.Portuguese:
                    return "Cidade: Shopping";

                case DPBaseLanguage.Russian:
                    return "Город: Торговый центр";

                case DPBaseLanguage.Spanish:
                    return "Ciudad: Shopping";

                case DPBaseLanguage.Swedish:
                    return "Stad: Köpcentrum";

                case DPBaseLanguage.Turkish:
                    return "Şehirde: AVM";

                // Languages without a case of their own get the English title, the same text as
                // the English case.
                default:
                    return "Town: Mall";
            }
        }
    }
}
