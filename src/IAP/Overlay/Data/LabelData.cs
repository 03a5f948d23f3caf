namespace DRATEREX.IAP.Overlay.Data
{
	/// <summary>
	/// What a store label shows.
	/// </summary>
	public class LabelData
	{
	}
}
