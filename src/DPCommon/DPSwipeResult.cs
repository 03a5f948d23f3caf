/*
 * Defines a bit-flag swipe direction enum and a struct holding a detected direction, a velocity
 * and start and end points. Each of the eight single directions takes its own bit, and each named
 * group is the OR of those bits.
 */
using UnityEngine;

namespace DPCommon
{
	[System.Flags]
	public enum SwipeDirection
	{
		Left = 1,
		Right = 2,
		Up = 4,
		Down = 8,
		UpLeft = 16,
		DownLeft = 32,
		UpRight = 64,
		DownRight = 128,

		/// <summary>
		/// Horizontal 3 is Left 1 | Right 2, Vertical 12 is Up 4 | Down 8, and Cardinal 15 holds
		/// all four.
		/// </summary>
		Horizontal = 3,
		Vertical = 12,
		Cardinal = 15,

		/// <summary>
		/// DiagonalUp 80 is UpLeft 16 | UpRight 64, and Diagonal 240 holds all four diagonal bits.
		/// </summary>
		DiagonalUp = 80,
		DiagonalDown = 160,
		DiagonalLeft = 48,
		DiagonalRight = 192,
		Diagonal = 240,

		RightSide = 194, //Right + UpRight + DownRight
		LeftSide = 49, //Left + UpLeft + DownLeft
		TopSide = 84, //Up + UpRight + UpLeft
		BottomSide = 168, //Down + DownRight + DownLeft
		All = 255
	}

	public struct DPSwipeResult
	{
		public SwipeDirection swipeDirection;
		public float velocity;
		public Vector2 startPoint;
		public Vector2 endPoint;
	}
}
