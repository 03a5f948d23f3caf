using System;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The area in a doorway: an animal dropped on it walks through to the door's target scene.
    /// </summary>
    public class ActionAreaDoorPortal : ActionAreaAttachSlot
    {
        /// <summary>
        /// An animal sent through a door: which scene it goes to and at which door area it
        /// arrives. The animal is saved by its id.
        /// </summary>
        [Serializable]
        public struct PortalData
        {
            public int targetSceneId;
            public string targetSceneAreaID;
            public string targetAnimalId;

            [NonSerialized]
            public Animal targetAnimal;
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return item is Animal && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }
    }
}
