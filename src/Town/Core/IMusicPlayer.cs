/*
 * Interface with a single Instantiate method.
 */
namespace DRATEREX.Town.Core
{
	public interface IMusicPlayer
	{
		void Instantiate();
	}
}
