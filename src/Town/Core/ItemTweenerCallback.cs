/*
 * Delegate type that takes one ItemDraggable and returns nothing.
 */
namespace DRATEREX.Town.Core
{
	public delegate void ItemTweenerCallback(ItemDraggable item);
}
