/*
 * Pet body parts with explicit values, Head 0 and Body 1.
 */
namespace DRATEREX.Town.Mall
{
	public enum ItemPetBodyPart
	{
		Head = 0,
		Body = 1
	}
}
