/*
 * Link area whose hover also forwards the item's id to the cash register, so hovering listed items
 * here opens the drawer too.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class CashRegisterLink : ActionAreaLink
    {
        [SerializeField] private CashRegisterArea cashRegisterArea;

        public override void OnItemHovering(ItemDraggable item)
        {
            base.OnItemHovering(item);
            cashRegisterArea.OpenByHoovering(item.ItemId);
        }
    }
}
