using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An animal's mouth. Food dropped on it is eaten; a full drink held over it is drunk (a cup
    /// is emptied at once, a drink that can't be emptied tips and pours for as long as it stays).
    /// The mouth holds nothing, so a drink dropped on it falls on to the area below.
    /// </summary>
    public class ActionAreaAnimalMouth : ActionArea
    {
        [SerializeField]
        private EffectController drinkEffect;

        /// <summary>
        /// How long the animal keeps its happy face after eating or drinking.
        /// </summary>
        [SerializeField]
        private float happyFaceDuration = 1f;

        private readonly MouthDrinking drinking = new MouthDrinking();

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            ItemConsumable food = item as ItemConsumable;
            return food != null && !food.IsWrapped() && food.CanConsume() && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        /// <summary>
        /// Any unwrapped item may hover over the mouth, whatever the mouth takes when dropped.
        /// </summary>
        public override bool CanItemTriggerHooverArea(ItemDraggable item)
        {
            return item != null && item != owner && !item.IsWrapped() && areaState == ObjectState.Active;
        }

        public override void OnItemHovering(ItemDraggable item)
        {
            base.OnItemHovering(item);
            MouthDrinking.DrinkFrom(item, Drink);
        }

        /// <summary>
        /// A sip of a drink of this colour. Sips keep the animal drinking; it stops shortly after
        /// the last one.
        /// </summary>
        public void Drink(Color color)
        {
            if (!drinking.Sip(drinkEffect, color)) {
                return;
            }
            AnimalVisual visual = GetVisual();
            if (visual != null) {
                visual.SetFace(AnimalFaceType.Happy);
            }
        }

        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            base.OnActionTriggered(itemDraggable);
            ((ItemConsumable)itemDraggable).Consume();
            ShowHappyFace();
        }

        private void Update()
        {
            if (drinking.Stopped(drinkEffect)) {
                ShowHappyFace();
            }
        }

        private void ShowHappyFace()
        {
            AnimalVisual visual = GetVisual();
            if (visual != null) {
                visual.SetFace(AnimalFaceType.Happy, happyFaceDuration);
            }
        }

        private AnimalVisual GetVisual()
        {
            Animal animal = owner as Animal;
            if (animal == null) {
                animal = GetComponentInParent<Animal>();
            }
            return animal != null ? animal.AnimalVisual : null;
        }
    }
}
