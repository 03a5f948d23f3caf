/*
 * Three face types with implicit values, from Normal at 0 through Happy at 2.
 */
namespace DRATEREX.Town.Core
{
	public enum AnimalFaceType
	{
		Normal,
		Sleeping,
		Happy
	}
}
