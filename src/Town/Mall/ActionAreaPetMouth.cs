using System;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// A pet's mouth. While it is free, food dropped on it is eaten (not pet food still in its
    /// bag) and a pet toy dropped on it is held by the toy's mouth point. A full drink held over
    /// it is drunk, as by an animal's mouth.
    /// </summary>
    public class ActionAreaPetMouth : ActionAreaAttachSlot
    {
        /// <summary>
        /// Raised each time the pet has eaten something.
        /// </summary>
        public event Action OnPetAte;

        [SerializeField]
        private EffectController drinkEffect;

        /// <summary>
        /// How long the pet keeps its happy face after drinking.
        /// </summary>
        [SerializeField]
        private float happyFaceDuration = 1f;

        private readonly MouthDrinking drinking = new MouthDrinking();

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            ItemConsumable food = item as ItemConsumable;
            if (food != null) {
                return !food.IsWrapped() && food.CanConsume() && food.FoodType != FoodItemTypes.PetFoodWrapped
                    && base.CanItemTriggerArea(item, ignoreActiveStatus);
            }
            return item is ItemPetToy && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        /// <summary>
        /// Any unwrapped item may hover over a free mouth, whatever the mouth takes when dropped.
        /// </summary>
        public override bool CanItemTriggerHooverArea(ItemDraggable item)
        {
            return item != null && item != owner && !item.IsWrapped() && areaState == ObjectState.Active && !IsSlotTaken();
        }

        /// <summary>
        /// Food is eaten rather than held.
        /// </summary>
        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            ItemConsumable food = item as ItemConsumable;
            if (food != null && CanItemTriggerArea(item)) {
                Eat(food);
                return true;
            }
            return base.TriggerAction(item, useTween, desiredPosition);
        }

        /// <summary>
        /// Only toys are restored into the mouth; food is never kept there.
        /// </summary>
        public override bool ForceTriggerAction(ItemDraggable item, Vector2? desiredPosition = null)
        {
            return !(item is ItemConsumable) && base.ForceTriggerAction(item, desiredPosition);
        }

        public override void OnItemHovering(ItemDraggable item)
        {
            base.OnItemHovering(item);
            MouthDrinking.DrinkFrom(item, Drink);
        }

        /// <summary>
        /// A sip of a drink of this colour. Sips keep the pet drinking; it stops shortly after the
        /// last one.
        /// </summary>
        public void Drink(Color color)
        {
            if (!drinking.Sip(drinkEffect, color)) {
                return;
            }
            PetVisual visual = GetVisual();
            if (visual != null) {
                visual.SetFace(ItemPetFaceType.Happy);
            }
        }

        /// <summary>
        /// A toy is held by its mouth point: the toy is moved so that point sits on the mouth.
        /// </summary>
        protected override Vector3 SlotAttachOffset(ItemDraggable itemDraggable)
        {
            ItemPetToy toy = itemDraggable as ItemPetToy;
            return toy != null ? (Vector3)toy.MouthAttachOffset() : Vector3.zero;
        }

        private void Eat(ItemConsumable food)
        {
            food.Consume();
            PetVisual visual = GetVisual();
            if (visual != null) {
                visual.PlayEatAnimation();
            }
            if (OnPetAte != null) {
                OnPetAte();
            }
        }

        private void Update()
        {
            if (drinking.Stopped(drinkEffect)) {
                PetVisual visual = GetVisual();
                if (visual != null) {
                    visual.SetFace(ItemPetFaceType.Happy, happyFaceDuration);
                }
            }
        }

        private PetVisual GetVisual()
        {
            ItemPet pet = owner as ItemPet;
            if (pet == null) {
                pet = GetComponentInParent<ItemPet>();
            }
            return pet != null ? pet.PetVisual : null;
        }
    }
}
