using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The eyes of an animal or pet: they wear one pair of unwrapped glasses, centred on the
    /// attach point. Glasses put on eyes that already wear a pair replace it.
    /// </summary>
    public class ActionAreaGlasses : ActionAreaSwap
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return item is ItemGlasses && !item.IsWrapped() && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        /// <summary>
        /// The glasses' pivot is at their bottom, so they are lowered by half their height to sit
        /// centred on the eyes.
        /// </summary>
        protected override Vector3 SlotAttachOffset(ItemDraggable itemDraggable)
        {
            return new Vector3(0, ((ItemGlasses)itemDraggable).GetGlassCenterPoint(), 0);
        }
    }
}
