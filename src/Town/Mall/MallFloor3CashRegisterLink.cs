/*
 * An action-area link that runs its base hover handling, then asks the linked cash-register area
 * to open for the hovered item's id.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class MallFloor3CashRegisterLink : ActionAreaLink
    {
        [SerializeField] private MallFloor3CashRegisterArea cashRegisterArea;

        public override void OnItemHovering(ItemDraggable item)
        {
            base.OnItemHovering(item);

            cashRegisterArea.OpenByHoovering(item.ItemId);
        }
    }
}
