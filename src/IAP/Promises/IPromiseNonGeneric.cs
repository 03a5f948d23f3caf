namespace DRATEREX.IAP.Promises
{
	/// <summary>
	/// A promise that resolves with no value, the non-generic form of IPromise.
	/// </summary>
	public interface IPromise
	{
	}
}
