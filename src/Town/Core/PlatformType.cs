/*
 * Three platforms with implicit values: IOS 0, GOOGLE 1 and AMAZON 2.
 */
namespace DRATEREX.Town.Core
{
	public enum PlatformType
	{
		IOS,
		GOOGLE,
		AMAZON
	}
}
