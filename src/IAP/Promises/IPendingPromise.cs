/*
 * Two pending promise interfaces: one resolves without a value and one with a PromisedT value.
 * Both can also be rejected through IRejectable.
 */
namespace DRATEREX.IAP.Promises
{
	public interface IPendingPromise : IRejectable
	{
		void Resolve();
	}

	public interface IPendingPromise<PromisedT> : IRejectable
	{
		void Resolve(PromisedT value);
	}
}
