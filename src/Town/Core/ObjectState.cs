/*
 * Three object states with implicit values, from Active at 0 through InActiveAndHiding at 2.
 */
namespace DRATEREX.Town.Core
{
	public enum ObjectState
	{
		Active,
		InActive,
		InActiveAndHiding,
	}
}
