/*
 * A vending machine that holds at most one item per position point, hides the items and drops the
 * first one out to another area. Accepted items are laid out on positionPoints by index and
 * deactivated, and the layout is redone when the scene finishes initializing. DropItem moves the
 * first item to exitPoint over duration seconds, then reactivates it and, if the target area
 * accepts it, interrupts it here and triggers the target. isTweening blocks a second drop until
 * the first one lands.
 */
using DG.Tweening;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetParkVendingMachineArea : ActionAreaAttach
    {
        [SerializeField]
        private float duration;

        [SerializeField]
        private ActionAreaAttach targetActionArea;

        [SerializeField]
        private Transform exitPoint;

        // Points use for positioning items while containing in machine
        [SerializeField]
        private Transform[] positionPoints;

        [SerializeField]
        private EffectController cloudEffect;

        private bool isTweening;

        public override void Initialize()
        {
            base.Initialize();

            // Items are also arranged once the scene reports it is initialized, not only when an
            // item is placed.
            LocalSceneManager.Instance.OnSceneInitialized += ArrangItems;
        }

        private void ArrangItems()
        {
            for(int i = 0; i < possessedObjects.Count; i++)
            {
                ItemDraggable item = possessedObjects[i] as ItemDraggable;
                // Item i goes to point i, so the order of possessedObjects decides where each item
                // sits. TriggerAction keeps the count within positionPoints.
                item.transform.position = positionPoints[i].position;
            }
        }

        public void DropItem()
        {
            if(isTweening || PossessedObjects.Count < 1)
            {
                //no item in the possessedObjects.
                return;
            }

            LocalSceneManager.Instance.SoundPlayer.Play("VendingMachine", transform);

            if(cloudEffect != null)
            {
                // The cloud runs 0.2 s shorter than the move, for example 0.8 s for a 1 s
                // duration.
                cloudEffect.Play(duration - 0.2f);
            }

            isTweening = true;

            ItemDraggable item = possessedObjects[0] as ItemDraggable;
            item.transform.DOMove(exitPoint.position, duration).OnComplete(() =>
            {
                isTweening = false;
                item.ToggleObject(ObjectState.Active);
                // If the target won't take the item, it stays possessed here but is active at the
                // exit point.
                if(targetActionArea.CanItemTriggerArea(item, false))
                {
                    // This area's action on the item is interrupted before the target area is
                    // triggered with it.
                    InterruptAction(item);
                    targetActionArea.TriggerAction(item);
                }
            });
        }

        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            // The machine is full once every position point holds an item. With 3 points, for
            // example, a fourth item is refused.
            if(possessedObjects.Count >= positionPoints.Length)
            {
                return false;
            }

            return base.TriggerAction(item, useTween, desiredPosition);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            // Rearranging puts the new item on its point; it is then hidden until DropItem
            // reactivates it.
            ArrangItems();

            itemDraggable.ToggleObject(ObjectState.InActive);
        }
    }
}
