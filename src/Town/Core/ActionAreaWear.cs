using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An animal's clothes: an unwrapped clothing item dropped on it is put on. The item then
    /// carries the costume worn before; it is taken away when the animal wore none. With
    /// AutoRedirectOldCloth on, the item with the old costume goes back to where it came from,
    /// else to the fallback area, else onto whatever area lies under it; with it off, it stays
    /// where it is.
    /// </summary>
    public class ActionAreaWear : ActionArea
    {
        [SerializeField]
        private bool autoRedirectOldCloth = true;

        /// <summary>
        /// How long the animal keeps its happy face after dressing.
        /// </summary>
        [SerializeField]
        private float happyFaceDuration = 1f;

        public bool AutoRedirectOldCloth {
            get { return autoRedirectOldCloth; }
            set { autoRedirectOldCloth = value; }
        }

        /// <summary>
        /// Only clothes of another costume than the one worn.
        /// </summary>
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            ItemWearable cloth = item as ItemWearable;
            AnimalVisual visual = GetVisual();
            if (cloth == null || visual == null || cloth.IsWrapped()) {
                return false;
            }
            return cloth.CostumeType != visual.GetAnimalCostumeType() && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        protected override void Take(ItemDraggable item, bool useTween, Vector2? desiredPosition)
        {
            ItemWearable cloth = (ItemWearable)item;
            AnimalVisual visual = GetVisual();
            AnimalCostumeType oldCostume = visual.GetAnimalCostumeType();
            ActionArea origin = cloth.LastArea;

            visual.SetCostumeType(cloth.CostumeType);
            visual.SetFace(AnimalFaceType.Happy, happyFaceDuration);
            OnActionTriggered(cloth);
            cloth.OnItemTriggeredArea(this);

            if (oldCostume == default(AnimalCostumeType)) {
                TakeAway(cloth);
                return;
            }
            cloth.SetCostumeType(oldCostume);
            if (autoRedirectOldCloth) {
                LeaveHoldingArea(cloth);
                // Clothes areas are passed over, so the old clothes are never put straight back on.
                SendBack(cloth, origin, typeof(ActionAreaWear));
            }
        }

        /// <summary>
        /// The item is taken out of the area holding it and out of the scene, like eaten food.
        /// </summary>
        private void TakeAway(ItemWearable cloth)
        {
            LeaveHoldingArea(cloth);
            cloth.ToggleObject(ObjectState.InActiveAndHiding, true);
            cloth.transform.parent = null;
            LocalSceneManager.Instance.NotifyOrphanItem(cloth, false);
        }

        private static void LeaveHoldingArea(ItemDraggable item)
        {
            if (item.Parent == null) {
                return;
            }
            foreach (ActionAreaAttach area in item.Parent.GetSaveableAreas()) {
                if (area.PossessedObjects.Contains(item)) {
                    area.InterruptAction(item);
                    return;
                }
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
