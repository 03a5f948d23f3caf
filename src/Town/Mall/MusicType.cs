/*
 * Music types General 0 and ToyStoreStage 1, plus None at -1.
 */
namespace DRATEREX.Town.Mall
{
	public enum MusicType
	{
		General = 0,
		ToyStoreStage = 1,
		None = -1,
	}
}
