/*
 * Makes an animal a draggable item that adds its own pose, face and dock behaviour on top of the
 * base item's lifecycle. Initialize sets up the visual and the limb manager. Save data stores and
 * restores the animal's look and its last dock position. Triggering an area whose pose is Sleep
 * puts the animal to sleep and switches off its owned attach areas, and starting a drag undoes
 * that and clears the dock position. A static counter shared by every animal tracks how many are
 * being dragged and reports it through OnAnimalDragToggled.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class Animal : ItemDraggable
    {
        public delegate void AnimalDockHandler();
        public delegate void AnimalSleepHandler();
        /// <summary>
        /// Static, so a subscriber hears drags of every animal. The argument is true while at least
        /// one animal is being dragged and false once none are.
        /// </summary>
        public static System.Action<bool> OnAnimalDragToggled;

        [SerializeField]
        private ActionAreaAnimalHandSlot leftHandArea;
        [SerializeField]
        private ActionAreaAnimalHandSlot rightHandArea;
        [SerializeField]
        private ActionAreaHat hatArea;
        [SerializeField]
        private ActionAreaGlasses glassesArea;
        [SerializeField]
        private ActionAreaWear clothesArea;

        public ActionAreaAnimalHandSlot LeftHandArea { get { return leftHandArea; } }
        public ActionAreaAnimalHandSlot RightHandArea { get { return rightHandArea; } }
        public ActionAreaHat HatArea { get { return hatArea; } }
        public ActionAreaGlasses GlassesArea { get { return glassesArea; } }
        public ActionAreaWear ClothesArea { get { return clothesArea; } }

        public event AnimalDockHandler OnAttachToDock;
        public event AnimalDockHandler OnDettachFromDock;
        public event AnimalSleepHandler OnAnimalWeekUp;
        public event AnimalSleepHandler OnAnimalSleep;

        private AnimalVisual visual;
        private AnimalLimpManager limpManager;
        public AnimalVisual AnimalVisual { get { return visual; } }
        public AnimalLimpManager AnimalLimpManager { get { return limpManager; } }
        private float heightBottom;
        private float heightHead;
        public float HeightBottom { get { return heightBottom; } }
        public float HeightHead { get { return heightHead; } }
        /// <summary>
        /// Starts at int.MaxValue and goes back to it whenever a drag starts. ApplySaveData
        /// replaces it with the saved value.
        /// </summary>
        private int lastDockPosition = int.MaxValue;
        public int LastDockPosition{ get { return lastDockPosition; } set { lastDockPosition = value; } }

        /// <summary>
        /// Shared by all Animal instances. Each drag start adds one and each drag end takes one
        /// away, with a floor of zero.
        /// </summary>
        private static int draggedAnimalCount;

        /// <summary>
        /// The visual is fetched and initialized before base.Initialize runs. inputCollider is read
        /// from the first entry of the drag settings' raycastReceivers, so that list needs at least
        /// one entry.
        /// </summary>
        public override void Initialize()
        {
            visual = GetComponent<AnimalVisual>();
            visual.Initialize();
            base.Initialize();
            inputCollider = drag.Settings.raycastReceivers[0].GetComponent<Collider2D>();

            limpManager = GetComponent<AnimalLimpManager>();
            limpManager.Initialize();
        }

        public override void Reset()
        {
            base.Reset();
            // limpManager is only assigned in Initialize, so Reset can run before Initialize
            // without touching it.
            if (limpManager != null)
                limpManager.Reset();
        }

        /// <summary>
        /// The animal type's underlying enum value becomes the sorting order shift, so animals of
        /// different types get different offsets. For example, a type with value 2 shifts the order
        /// by 2.
        /// </summary>
        int CalculateSortingOrderShift()
        {
            return (int)this.visual.GetAnimalType();
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            // The cast needs the incoming data to really be an AnimalSaveData; any other SaveData
            // type throws InvalidCastException.
            AnimalSaveData saveData = (AnimalSaveData)data;
            visual.SetAnimalType(saveData.animalType);
            visual.SetHairType(saveData.hairType);
            visual.SetHairColor(saveData.hairColorType, true);
            visual.SetCostumeType(saveData.costumeType);
            sortedRendererController.SetSortingOrderShift(CalculateSortingOrderShift());
            // Both heights are measured after the look is applied. Each is the distance from the
            // animal's root to the torso or head, with z dropped by the conversion to Vector2.
            heightBottom = Vector2.Distance(limpManager.TorsoTransform.position, this.transform.position);
            heightHead = Vector2.Distance(limpManager.HeadTransform.position, this.transform.position);
            lastDockPosition = saveData.lastDockPosition;
        }

        public override SaveData GetSaveData()
        {
            // Wraps the base data in an AnimalSaveData, which requires base.GetSaveData to return
            // an ItemSaveData.
            AnimalSaveData saveData = new AnimalSaveData((ItemSaveData)base.GetSaveData());
            saveData.animalType = visual.GetAnimalType();
            saveData.hairType = visual.GetHairType();
            saveData.hairColorType = visual.GetHairColor();
            saveData.costumeType = visual.GetAnimalCostumeType();
            saveData.lastDockPosition = lastDockPosition;
            return saveData;
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            // A sleeping face is kept, so attaching an item to a sleeping animal does not change
            // its expression.
            if(!visual.GetAnimalFaceType().Equals(AnimalFaceType.Sleeping))
                visual.SetFace(AnimalFaceType.Happy);
        }

        public override void OnItemTriggeredArea(ActionArea area)
        {
            base.OnItemTriggeredArea(area);
            // The area's pose is applied on every trigger. Only the Sleep pose also rotates the
            // body, sets the sleeping face, raises OnAnimalSleep and switches off the owned attach
            // areas.
            limpManager.SetPose(area.AnimalPose);
            if (area.AnimalPose == AnimalLimpManager.AnimalPose.Sleep)
            {
                if (OnAnimalSleep != null)
                    OnAnimalSleep();
                limpManager.RotateToSleep(area.SleepDirection);
                this.visual.SetFace(AnimalFaceType.Sleeping, 0f);
                ToggleAttachAreas(false);
            }
        }

        void  ToggleAttachAreas(bool enabled)
        {
            ObjectState state = enabled ? ObjectState.Active : ObjectState.InActive;
            foreach (ActionArea area in ownedAreas)
            {
                area.ToggleArea(state);
            }
        }

        /// <summary>
        /// The wake event is raised only if the pose was Sleep, so the check has to come before
        /// SetPose resets the pose to Normal. Attach areas switched off by sleep are turned back on
        /// here.
        /// </summary>
        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            ToggleAttachAreas(true);
            if (limpManager.CurrentPose == AnimalLimpManager.AnimalPose.Sleep)
            {
                if (OnAnimalWeekUp != null)
                    OnAnimalWeekUp();
            }
            limpManager.SetPose(AnimalLimpManager.AnimalPose.Normal);
            limpManager.RotateToNormal();
            this.visual.SetFace(AnimalFaceType.Happy);
            this.lastDockPosition = int.MaxValue;
            draggedAnimalCount++;
            if (OnAnimalDragToggled != null)
                OnAnimalDragToggled(draggedAnimalCount>0);
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            draggedAnimalCount--;
            // Clamps the count at zero, so an extra drag end cannot push the count below zero and
            // leave later drags reporting false.
            draggedAnimalCount = draggedAnimalCount >= 0 ? draggedAnimalCount : 0;
            if (OnAnimalDragToggled != null)
                OnAnimalDragToggled(draggedAnimalCount > 0);
        }

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);
            // Only AnimalDockArea raises the dock events; any other area just runs the base
            // handling.
            if (area is AnimalDockArea)
                if (OnAttachToDock != null)
                    OnAttachToDock();
        }

        public override void OnDetachedFromArea(ActionArea area)
        {
            base.OnDetachedFromArea(area);
            if(area is AnimalDockArea)
                if (OnDettachFromDock != null)
                    OnDettachFromDock();
        }
    }
}
