/*
 * Interface that reports an InstrumentType.
 */
namespace DRATEREX.Town.Core
{
	public interface IInstrument
	{
		InstrumentType GetInstrumentType();	
	}
}
