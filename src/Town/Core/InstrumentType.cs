/*
 * Instrument types: Violin 0, Piano 1, Bongo 100 through GoldenViolin 105 implicitly, and None -1.
 */
namespace DRATEREX.Town.Core
{
	public enum InstrumentType
	{
		Violin = 0,
		Piano = 1,
		Bongo = 100,
		Cello,
		Glockenspiel,
		Guitar,
		Trumpet,
		GoldenViolin,
		None = -1,
	}
}
