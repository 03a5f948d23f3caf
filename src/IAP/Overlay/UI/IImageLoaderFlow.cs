/*
 * Interface that loads images for a list of IUIItem, either from disk and web or from the web in
 * the background, and unloads them again.
 */
using System.Collections.Generic;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IImageLoaderFlow
	{
		void LoadFromDiskAndWebImagesFor (List<IUIItem> items);
		void UnloadImages ();
		void LoadInBackgroundWebImagesFor (List<IUIItem> items);
	}
}
