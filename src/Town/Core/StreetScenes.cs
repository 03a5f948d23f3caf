/*
 * Street scenes with explicit values spaced by 100, from Start 0 through Street1 700.
 */
namespace DRATEREX.Town.Core
{
	public enum StreetScenes
	{
		Start = 0,
		House1 = 100,
		House2 = 200,
		Restaurant = 300,
		Supermarket = 400,
		Postoffice = 500,
		Park = 600,
		Street1 = 700,
	}
}
