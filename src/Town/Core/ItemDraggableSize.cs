/*
 * Draggable sizes with power-of-two values: Animal 1, ItemSmall 2 and ItemBig 4.
 */
namespace DRATEREX.Town.Core
{
	public enum ItemDraggableSize
	{
		Animal = 1,
		ItemSmall = 2,
		ItemBig = 4
	}
}
