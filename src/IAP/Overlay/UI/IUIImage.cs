/*
 * Extends IUIElement with an image URL, its loaded content held as an object, and hooks that mark
 * when a load starts and ends.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIImage : IUIElement
	{
		string ImageURL { get; set; }
		object ImageContent { get; set; }

		void InformLoadStarted ();
		void InformLoadEnded ();
	}
}
