/*
 * Camera direction flags with one bit each, from None 1 to Down 16; Horizontal is 2 | 4 = 6 and
 * Vertical is 8 | 16 = 24.
 */
using System;

namespace DRATEREX.Town.Core
{
	[Flags]
	public enum CameraControllerDirection
	{
		None = 1,
		Left = 2,
		Right = 4,
		Up = 8,
		Down = 16,
		Horizontal = Left | Right,
		Vertical = Up | Down
	}
}
