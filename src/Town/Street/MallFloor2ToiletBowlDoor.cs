/*
 * Keeps the toilet lid's drawing order in step with its state. After ToggleDoor leaves it closed,
 * the lid is drawn just above the toilet's front. When the lid animation ends with direction set,
 * it is drawn just above the back.
 */
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class MallFloor2ToiletBowlDoor : DoorMechanism
    {
        [SerializeField] private SVGRenderer toiletBack;
        [SerializeField] private SVGRenderer toiletFront;
        [SerializeField] private SVGRenderer toiletDoor;

        public void ToggleDoor()
        {
            base.ToggleDoor();
            if(!isOpen)
            {
                toiletDoor.sortingOrder = toiletFront.sortingOrder + 1;
            }
        }

        public void OnAnimationPlayedOver()
        {
            if(animation.direction)
            {
                toiletDoor.sortingOrder = toiletBack.sortingOrder + 1;
            }
        }
    }
}
