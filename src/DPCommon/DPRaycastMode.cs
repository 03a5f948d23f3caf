/*
 * Raycast modes with explicit values: Raycast2D is 20, Raycast2DSorted follows implicitly as 21,
 * and Raycast3D is 30.
 */
namespace DPCommon
{
	public enum DPRaycastMode
	{
		Raycast2D = 20,
		Raycast2DSorted,
		Raycast3D = 30
	}
}
