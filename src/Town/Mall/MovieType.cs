/*
 * Movie type enum whose only member is None at -1.
 */
namespace DRATEREX.Town.Mall
{
	public enum MovieType
	{
		None = -1
	}
}
