/*
 * Draggable item type that adds no members to ItemDraggable.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemHairCutter : ItemDraggable
    {
    }
}
