/*
 * Redirects items dropped here into the hands of the animal standing in the linked fitting room,
 * then asks that room to run its changing sequence. TriggerAction refuses another animal while one
 * is inside. Otherwise it puts the item in the animal's left hand if that is empty, or else its
 * right hand, and falls back to the base attach when there is no animal. The busy flag is held by
 * EquipAndTriggerRoom for two seconds. While it is set, CanItemTriggerArea rejects drops, and it
 * only accepts them while the animal inside holds nothing in either hand.
 */
using System.Collections;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ActionAreaClothesRedirect : ActionAreaAttach
    {
        [SerializeField] private ClothShopFittingRoom fittingRoom = null;

        public bool busy;
        public override bool TriggerAction(ItemDraggable item, bool useTween, Vector2? desiredPosition)
        {
            // HasAnimalInside returns an Animal, and it is tested here through Unity's implicit
            // object-to-bool conversion, so a destroyed animal counts as no animal.
            if (item.GetType() == typeof(Animal) && fittingRoom.HasAnimalInside())
            {
                return false;
            }
    
            Animal animalInside = fittingRoom.HasAnimalInside();
            if (animalInside)
            {
                // The left hand is preferred. The right hand is only used when the left already
                // holds something, since Count < 1 is the same test as Count == 0.
                if(animalInside.LeftHandArea.PossessedObjects.Count == 0)
                {
                    StartCoroutine(EquipAndTriggerRoom(animalInside.LeftHandArea, item));
                    return true;
                } else if (animalInside.RightHandArea.PossessedObjects.Count < 1)
                {
                    StartCoroutine(EquipAndTriggerRoom(animalInside.RightHandArea, item));
                    return true;
                }
            }

            return base.TriggerAction(item, useTween, desiredPosition);
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return !busy && AnimalInsideHasEmptyHands() && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        private bool AnimalInsideHasEmptyHands()
        {
            Animal animal = fittingRoom.HasAnimalInside();
            if(animal == null)
            {
                return false;
            }

            return animal.LeftHandArea.PossessedObjects.Count == 0 && animal.RightHandArea.PossessedObjects.Count == 0;
        }

        /// <summary>
        /// The item is put in the hand first and the room sequence starts 1.5 s later, so
        /// TryEquipClothes finds it there. busy stays true for the full 1.5 + 0.5 = 2 s.
        /// </summary>
        private IEnumerator EquipAndTriggerRoom(ActionAreaAnimalHandSlot hand, ItemDraggable itemDraggable)
        {
            busy = true;
            hand.TriggerAction(itemDraggable);
            yield return new WaitForSeconds(1.5f);
            fittingRoom.TriggerSequence();
            yield return new WaitForSeconds(0.5f);
            busy = false;
        }
    }
}
