/*
 * Makes a pet poop as soon as it has been placed in this slot; other items are only positioned as
 * the base slot does.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class ActionAreaPoopBoxAnimalSlot : ActionAreaAttachSlot
    {
        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            ItemPet pet = itemDraggable as ItemPet;

            if(pet)
            {
                pet.Poop();
            }
        }
    }
}
