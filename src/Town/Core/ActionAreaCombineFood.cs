using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The slot on a food that takes one other food to make a dish of the two. The food put in
    /// it is hidden and carried along, and the owner is told through OnItemCombined; only foods
    /// that make a known dish with the owner combine.
    /// </summary>
    public class ActionAreaCombineFood : ActionAreaAttachSlot
    {
        /// <summary>
        /// forced is true when the scene rebuild put the food back, false when the player did.
        /// </summary>
        public delegate void FoodCombinedHandler(ItemConsumable item, bool forced);

        public event FoodCombinedHandler OnItemCombined;

        private bool isForcing;

        /// <summary>
        /// An unwrapped food that holds no dish of its own yet.
        /// </summary>
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            ItemConsumable food = item as ItemConsumable;
            ItemConsumable holder = owner as ItemConsumable;
            if (food == null || holder == null || food.IsWrapped() || HoldsCombinedFood(food)) {
                return false;
            }
            return base.CanItemTriggerArea(item, ignoreActiveStatus)
                && FoodManager.GetCombinedFoodSVG(holder.FoodType, food.FoodType) != null;
        }

        public override bool ForceTriggerAction(ItemDraggable item, Vector2? desiredPosition = null)
        {
            isForcing = true;
            try {
                return base.ForceTriggerAction(item, desiredPosition);
            } finally {
                isForcing = false;
            }
        }

        /// <summary>
        /// The food in the slot stays hidden whatever state the area is put in.
        /// </summary>
        public override void ToggleArea(ObjectState state, bool withChildren = true)
        {
            base.ToggleArea(state, false);
        }

        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            base.OnActionTriggered(itemDraggable);
            itemDraggable.ToggleObject(ObjectState.InActiveAndHiding);
            if (OnItemCombined != null) {
                OnItemCombined((ItemConsumable)itemDraggable, isForcing);
            }
        }

        /// <summary>
        /// The hidden food is set in place at once.
        /// </summary>
        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            base.PositionItem(itemDraggable, false, desiredPosition);
        }

        private static bool HoldsCombinedFood(ItemConsumable food)
        {
            foreach (ActionArea area in food.OwnedAreas) {
                ActionAreaCombineFood slot = area as ActionAreaCombineFood;
                if (slot != null && slot.IsSlotTaken()) {
                    return true;
                }
            }
            return false;
        }
    }
}
