/*
 * Interface with a single Initialize method.
 */
namespace DRATEREX.Starter2.Core
{
	public interface IDPStarterInitializable
	{
		void Initialize ();
	}
}
