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
        /// <summary>
        /// Drinking stops when nothing has been drunk for this long.
        /// </summary>
        private const float DrinkPause = 0.2f;

        [SerializeField]
        private EffectController drinkEffect;

        /// <summary>
        /// How long the animal keeps its happy face after eating or drinking.
        /// </summary>
        [SerializeField]
        private float happyFaceDuration = 1f;

        private bool isDrinking;
        private float lastSipTime;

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
            ItemDrinkable drink = item as ItemDrinkable;
            if (drink == null || drink.IsWrapped() || drink.IsEmpty) {
                return;
            }
            Color color = drink.LiquidColor;
            if (drink.IsConsumable) {
                if (drink.Consume()) {
                    Drink(color);
                }
            } else {
                drink.Rotate();
                Drink(color);
            }
        }

        /// <summary>
        /// A sip of a drink of this colour. Sips keep the animal drinking; it stops shortly after
        /// the last one.
        /// </summary>
        public void Drink(Color color)
        {
            lastSipTime = Time.time;
            if (isDrinking) {
                return;
            }
            isDrinking = true;
            if (drinkEffect != null) {
                drinkEffect.Play(color);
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
            if (isDrinking && Time.time - lastSipTime > DrinkPause) {
                isDrinking = false;
                if (drinkEffect != null) {
                    drinkEffect.Stop();
                }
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
