/*
 * Pet shop items. A bottle makes an animal or pet mouth it hovers over drink its color, and a
 * carrier hides its door while wrapped. A food bowl shows its food graphic and closes its food
 * area while food is attached; a medicine bag opens its lid on tap, showing its inventory areas
 * and re-sorting the lid. A shovel scoops poop it is dragged over into its slot and drops it into
 * an area named PoopLinker. A bag plays a pack sound for items added after its first half second,
 * and a grooming tool brushes the first pet it reaches, running a sound and effect until the drag
 * leaves the pet or ends.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ItemDrinkableBottle : StreetHouse1DumpItem
    {
        [SerializeField] private Color color;

        protected override void OnHoveringOverArea(ActionArea area)
        {
            base.OnHoveringOverArea(area);

            if (area is ActionAreaAnimalMouth)
            {
                (area as ActionAreaAnimalMouth).Drink(color);
            }
            else if (area is ActionAreaPetMouth)
            {
                (area as ActionAreaPetMouth).Drink(color);
            }
        }
    }

    public class ItemPetCarrier : ItemDraggable
    {
        [SerializeField] private GameObject door;

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            // The door is hidden before the base wrap handling runs.
            door.SetActive(!wrapped);
            
            base.OnWrapEffectToggled(wrapped, bySaveData);
        }
    }

    public class ItemPetFoodBowl : ItemDraggable
    {
        [SerializeField] private SVGRenderer foodSVG;
        [SerializeField] private ActionArea foodArea;

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);

            // Only the first configured custom sound is used. The true allows a second copy to
            // start while one plays; whether it loops is the sound's own setting.
            if (customSounds.Count > 0)
            {
                ItemSoundManager.Instance.PlayCustomItemSound(customSounds[0].name, this.transform, true);
            }

            // Attaching food shows the bowl's own food graphic and closes the food area.
            ToggleFoodSVG(true);
            ToggleFoodArea(false);
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);

            ToggleFoodSVG(false);
            ToggleFoodArea(true);

            // The removed item takes the bowl's food graphic through its first child SVGRenderer;
            // an item without one is left unchanged.
            ForceChangeItemGraphic(item);
        }
        
        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);

            // Food is drawn only when some is attached and the bowl isn't hidden.
            ToggleFoodSVG(HasFood() && state != ObjectState.InActiveAndHiding);
            CheckFoodArea();
        }
        
        private void ForceChangeItemGraphic(ItemDraggable item)
        {
            SVGRenderer rend = item.GetComponentInChildren<SVGRenderer>();

            if (rend != null)
            {
                rend.vectorGraphics = foodSVG.vectorGraphics;
            }
        }

        private bool HasFood()
        {
            // foodArea must be an ActionAreaAttach for this cast.
            return (foodArea as ActionAreaAttach).PossessedObjects.Count > 0;
        }

        private void ToggleFoodSVG(bool enabled)
        {
            foodSVG.gameObject.SetActive(enabled);
        }

        private void ToggleFoodArea(bool enabled)
        {
            foodArea.ToggleArea(enabled ? ObjectState.Active : ObjectState.InActiveAndHiding);
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData);
            
            CheckFoodArea();
        }

        private void CheckFoodArea()
        {
            // The area stays closed while the bowl is hidden or already holds food.
            if (currentState == ObjectState.InActiveAndHiding || HasFood())
            {
                ToggleFoodArea(false);
            }
            else
            {
                ToggleFoodArea(true);
            }
        }
    }

    public class ItemPetMedicineBag : ItemDraggable
    {
        [SerializeField] private Street.DoorMechanism doorMechanism;
        [SerializeField] private SVGRenderer backRenderer;
        [SerializeField] private SVGRenderer frontRenderer;
        [SerializeField] private SVGRenderer litRenderer;
        [SerializeField] private SortedRendererController src;

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                // The handler removes itself, so the forced lid close runs once after the scene
                // initializes.
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialzied;                
            }
        }

        private void OnSceneInitialzied()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialzied;
            ToggleLit(false, true);
        }

        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);

            // The inventory shows only when the bag is unwrapped, its door is open and it isn't
            // hidden.
            ToggleInventory(!IsWrapped() && doorMechanism.IsOpen && state != ObjectState.InActiveAndHiding);
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            base.OnWrapEffectToggled(wrapped, fromSaveData);

            // ToggleLit returns early for a wrapped bag, so this forced close has effect only when
            // the bag ends unwrapped.
            ToggleLit(false, true);
        }

        protected override void HandleOnAttachedToAnimalHand(Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);
            
            ToggleLit(false);
        }
        
        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();
            
            ToggleLit(true);
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            
            // New contents follow the door: hidden while closed, active while open.
            ObjectState targetState = !doorMechanism.IsOpen ? ObjectState.InActiveAndHiding : ObjectState.Active;
            item.ToggleObject(targetState);
        }

        protected override void OnItemTap()
        {
            // A tap opens a closed lid and closes an open one, before the base tap handling.
            ToggleLit(!doorMechanism.IsOpen);
            
            base.OnItemTap();
        }

        private void ToggleLit(bool open, bool forceChange = false)
        {
            // forceChange skips the animation guard; without it, taps during the door animation
            // are ignored.
            if (IsWrapped() || (!forceChange && doorMechanism.IsAnimating))
            {
                return;
            }

            doorMechanism.ToggleDoor(open, forceChange);
            ToggleInventory(open);
            
            // Read after ToggleDoor: the lid draws one above the front renderer when closed and
            // one above the back renderer when open. With front 10, back 4 and lid at 11, opening
            // sets 5.
            int newOrderNum =  !doorMechanism.IsOpen ? frontRenderer.sortingOrder + 1 : backRenderer.sortingOrder + 1;
            int currentOrderNum = litRenderer.sortingOrder;
            litRenderer.sortingOrder = newOrderNum;
            // The base order moves by the same delta, -6 in that example, so the controller's
            // stored order stays in step with the renderer.
            litRenderer.GetComponent<SortedRendererData>().BaseSortingOrder += newOrderNum - currentOrderNum;
            src.UpdateBaseSortingOrder(litRenderer, litRenderer.GetComponent<SortedRendererData>());
        }

        public override void Reset()
        {
            base.Reset();
            
            doorMechanism.ToggleDoor(false);
            ToggleInventory(false);
        }

        private void ToggleInventory(bool enabled)
        {
            ObjectState targetState = enabled ? ObjectState.Active : ObjectState.InActiveAndHiding;
            // Every owned area is switched together.
            ownedAreas.ForEach(area => area.ToggleArea(targetState, true));
        }
    }

    public class ItemPetShopShovel : ItemDraggable
    {
        [SerializeField] private ActionAreaAttachSlot poopSlot;

        protected override void HandleOnDraggingSpecificActions()
        {
            base.HandleOnDraggingSpecificActions();

            // Each drag frame looks for poop at the raycast transform using the item's raycast
            // mask.
            if (SortedRaycaster.RaycastForwardUnsorted<ItemPetPoop>(this.raycastTransform.position, this.raycastMask, out List<ItemPetPoop> hits))
            {
                foreach (ItemPetPoop item in hits)
                {
                    // The slot holds one: the first poop hit while it is free is taken from its
                    // current area into the slot, and later hits are skipped.
                    if (!poopSlot.IsSlotTaken())
                    {
                        item.CurrentArea.InterruptAction(item);
                        poopSlot.TriggerAction(item);
                    }
                }
            }
        }

        protected override void OnHoveringOverArea(ActionArea area)
        {
            base.OnHoveringOverArea(area);

            // The drop area is found by its GameObject name; hovering it with a full slot moves
            // the poop there and deactivates it.
            if(area.name.Equals("PoopLinker"))
            {
                if(poopSlot.IsSlotTaken())
                {
                    ItemDraggable item = poopSlot.PossessedObjects[0] as ItemDraggable;
                    poopSlot.InterruptAction(item);
                    area.TriggerAction(item);
                    item.ToggleObject(ObjectState.InActive);
                }
            }
        }
    }

    public class ItemPetShopToggleableBag : ActionAreaAttach
    {
        private bool Ready = false;
        private const string ItemAddedSound = "Item_Bag_Pack";

        private void SetReady()
        {
            Ready = true;
        }

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                // Ready turns true 0.5 s after Initialize, so items attached in that time make no
                // pack sound.
                Invoke("SetReady", 0.5f);
            }
        }

        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            base.OnActionTriggered(itemDraggable);

            if (Ready)
            {
                ItemSoundManager.Instance.PlayCustomItemSound(ItemAddedSound, this.transform, true);                
            }
        }
    }

    public class ItemPetStoreTools : ItemDraggable
    {
        [SerializeField] private EffectController effect;
        /// <summary>
        /// Null means no sound is playing, which keeps StartState from starting a second one.
        /// </summary>
        private int? soundID;

        private bool IsDraggingOverPet;
        [SerializeField] private string itemUseSound = "Item_Sound";

        private void StartState()
        {
            if (soundID == null)
            {
                soundID = ItemSoundManager.Instance.PlayCustomItemSound(itemUseSound, this.transform, true);
            }

            effect.Play();
        }

        private void StopState()
        {
            if (soundID != null)
            {
                ItemSoundManager.Instance.StopCustomItemSound((int)soundID);
                soundID = null;
            }

            effect.Stop();
        }

        protected override void HandleOnDraggingSpecificActions()
        {
            base.HandleOnDraggingSpecificActions();

            CheckBehaviour();
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();

            TryStop();
        }

        private void CheckBehaviour()
        {
            if (IsWrapped())
            {
                TryStop(); 
                return;
            }

            // Only the first pet hit counts, and it is brushed once per entry because
            // IsDraggingOverPet blocks repeats; a wrapped first pet starts nothing.
            if (SortedRaycaster.RaycastForwardUnsorted<ItemPet>(this.transform.position, -1, out List<ItemPet> hits))
            {
                if(!IsDraggingOverPet)
                {
                    if (hits.Count > 0 && !hits[0].IsWrapped())
                    {
                        hits[0].Brush();
                        IsDraggingOverPet = true;
                        StartState();
                    }
                }
            }
            else
            {
                TryStop();
            }
        }

        private void TryStop()
        {
            if(IsDraggingOverPet)
            {
                IsDraggingOverPet = false;
                StopState();
            }
        }

        /// <summary>
        /// Disabling the item mid-drag also stops the sound and effect.
        /// </summary>
        private void OnDisable()
        {
            TryStop();
        }
    }
}
