/*
 * Extends IUIElement with an assignable Click action and the button's ButtonData.
 */
using System;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIButton : IUIElement
	{
		Action Click { get; set; }
		ButtonData ButtonData { get; set; }
	}
}
