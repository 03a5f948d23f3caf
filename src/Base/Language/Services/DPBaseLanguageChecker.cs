/*
 * Maps the device's system language, as Unity reports it, onto the framework's DPBaseLanguage
 * values. Every language not listed, English included, falls to the English default.
 */
using UnityEngine;

namespace DRATEREX.Base.Language.Services
{
    /// <summary>
    /// Picks the framework language from the device language; a language without texts gives English.
    /// </summary>
    public static class DPBaseLanguageChecker
    {
        public static DPBaseLanguage GetLanguage()
        {
            switch (Application.systemLanguage) {
                // The generic Chinese value is treated as Simplified Chinese.
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    return DPBaseLanguage.ChineseSimplified;
                case SystemLanguage.ChineseTraditional:
                    return DPBaseLanguage.ChineseTraditional;
                case SystemLanguage.Danish:
                    return DPBaseLanguage.Danish;
                case SystemLanguage.Dutch:
                    return DPBaseLanguage.Dutch;
                case SystemLanguage.French:
                    return DPBaseLanguage.French;
                case SystemLanguage.German:
                    return DPBaseLanguage.German;
                case SystemLanguage.Indonesian:
                    return DPBaseLanguage.Indonesian;
                case SystemLanguage.Italian:
                    return DPBaseLanguage.Italian;
                case SystemLanguage.Japanese:
                    return DPBaseLanguage.Japanese;
                case SystemLanguage.Korean:
                    return DPBaseLanguage.Korean;
                case SystemLanguage.Portuguese:
                    return DPBaseLanguage.Portuguese;
                case SystemLanguage.Russian:
                    return DPBaseLanguage.Russian;
                case SystemLanguage.Spanish:
                    return DPBaseLanguage.Spanish;
                case SystemLanguage.Swedish:
                    return DPBaseLanguage.Swedish;
                case SystemLanguage.Turkish:
                    return DPBaseLanguage.Turkish;
                // English itself is also handled here, together with every device language the
                // framework has no value for.
                default:
                    return DPBaseLanguage.English;
            }
        }
    }
}
