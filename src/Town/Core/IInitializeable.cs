/*
 * Interface with a single Initialize method.
 */
namespace DRATEREX.Town.Core
{
	public interface IInitializeable
	{
		void Initialize();
	}
}
