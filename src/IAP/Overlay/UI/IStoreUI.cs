/*
 * Extends IUIView for a store screen. It exposes on-screen state, close and restore buttons and
 * separate pools for large and small items. It also drives the layout, the background color, a
 * no-internet indicator, message popups, a loading animation, hiding the restore button and video
 * playback.
 */
using DRATEREX.IAP.Overlay.Data;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IStoreUI: IUIView
	{
		bool OnScreen { get; }
		IUIButton CloseButton { get; }
		IUIButton RestoreButton { get; }
		UIItemPool UILargeItemsPool { get ;}
		UIItemPool UISmallItemsPool { get ;}

		void UpdateLayout ();
		/// <summary>
		/// This property is set-only, so callers can assign the Unity Color but cannot read it back
		/// through this interface.
		/// </summary>
		Color BackgroundColor { set; }
		void ShowNoInternetIndicator ();
		void HideNoInternetIndicator ();
		void ShowMessagePopup(PopupMessage message);
		void ShowLoadingAnimation();
		void HideLoadingAnimation();
		void HideRestoreButton ();
		void PlayVideo(string videoURL);
	}
}
