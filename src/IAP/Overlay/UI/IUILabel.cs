/*
 * Extends IUIElement with LabelData that can be both read and written.
 */
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUILabel : IUIElement
	{
		LabelData LabelData { get; set; }
	}
}
