namespace DPCommon.Promises
{
	/// <summary>
	/// Same shape as DRATEREX.IAP.Promises.IPendingPromise, but the two are separate types.
	/// </summary>
	public interface IPendingPromise : IRejectable
	{
		void Resolve();
	}

	public interface IPendingPromise<PromisedT> : IRejectable
	{
		void Resolve(PromisedT value);
	}
}
