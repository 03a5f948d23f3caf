/*
 * Interface for images keyed by URL: a cache check, a disk load yielding ImageData, a web fetch
 * whose promise carries no value, and unloading of content passed as an object.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.Data
{
	public interface ISpriteLoader
	{
		bool IsCached(string imageURL);
		IPromise<ImageData> LoadSpriteFromDisk(string imageURL);
		IPromise LoadSpriteFromWeb(string imageURL);
		void Unload(object imageContent);
	}
}
