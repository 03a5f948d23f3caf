/*
 * Scanner belt area that charges items to the cash register and then passes them on. Hovering an
 * item adds its price and sets processing for one second. Positioning an item adds its price only
 * if processing is clear, so an item hovered and then dropped within a second is charged once. One
 * second after landing, items are forwarded one by one to nextArea, or to fallbackArea when none
 * is set.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class ActionAreaScanner : ActionAreaAttach
    {
        private bool processing;

        [SerializeField] private CashRegisterArea cashRegisterArea;

        [SerializeField] private ActionArea nextArea;

        private void ResetProcessing()
        {
            processing = false;
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            if (!processing)
                cashRegisterArea.AddItemPrice(itemDraggable);
            
            base.OnItemPositioned(itemDraggable);
            CheckContained();
        }

        public override void OnItemHovering(ItemDraggable itemDraggable)
        {
            base.OnItemHovering(itemDraggable);
            if (!processing)
            {
                processing = true;
                cashRegisterArea.AddItemPrice(itemDraggable);
                // Invoked by name after 1 s, which clears the hover guard.
                Invoke(nameof(ResetProcessing), 1);
            }
        }

        private void CheckContained()
        {
            if (PossessedObjects.Count > 0)
            {
                // Items are passed on one second after they land, one chain at a time.
                CancelInvoke(nameof(MoveToNextArea));
                // Cancelling first keeps at most one pending move, and every new landing restarts
                // the one-second wait.
                Invoke(nameof(MoveToNextArea), 1);
            }
        }

        private void MoveToNextArea()
        {
            if (PossessedObjects.Count > 0)
            {
                ItemDraggable itemDraggable = PossessedObjects[0] as ItemDraggable;

                // The item is detached from the scanner before it is handed to the next area.
                InterruptAction(itemDraggable);

                if (nextArea != null)
                {
                    nextArea.TriggerAction(itemDraggable);
                }

                else
                {
                    fallbackArea.TriggerAction(itemDraggable);
                }
            }
            // Reschedules itself while items remain, so a stack of items leaves at one per second.
            CheckContained();
        }
    }
}
