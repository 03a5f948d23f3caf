namespace DRATEREX.Town.Mall
{
	public enum ItemPetFaceType
	{
		/// <summary>
		/// Same names and order as AnimalFaceType in DRATEREX.Town.Core, but a separate type.
		/// </summary>
		Normal,
		Sleeping,
		Happy
	}
}
