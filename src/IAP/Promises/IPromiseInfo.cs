/*
 * Interface with a read-only integer Id and a string Name.
 */
namespace DRATEREX.IAP.Promises
{
	public interface IPromiseInfo
	{
		int Id { get; }
		string Name { get; }
	}
}
