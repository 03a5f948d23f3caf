/*
 * License check results: LICENSED 0 through ERROR_SERVER_FAILURE 4 implicitly, then 257 to 259,
 * then NO_RESULT 999 and ERROR_JAVA 1000.
 */
namespace DRATEREX.Starter2.Core
{
	public enum LVLResult
	{
		LICENSED,
		NOT_LICENSED,
		LICENSED_OLD_KEY,
		ERROR_NOT_MARKET_MANAGED,
		ERROR_SERVER_FAILURE,
		ERROR_CONTACTING_SERVER = 257,
		ERROR_INVALID_PACKAGE_NAME,
		ERROR_NON_MATCHING_UID,
		NO_RESULT = 999,
		ERROR_JAVA = 1000
	}
}
