/*
 * Interface that returns, through a promise, the localized text for a given English string.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface ILanguageTranslator
	{
		IPromise<string> GetLocalizedText (string englishText);
	}
}
