namespace DRATEREX.IAP.Overlay.Data
{
	/// <summary>
	/// What a store button shows.
	/// </summary>
	public class ButtonData
	{
	}
}
