/*
 * Lets a player lift an animal off a dock by touch. Initialize hooks the animal's first raycast
 * receiver, and the first touch on it records its finger and start point, subscribes to global
 * touch-move and touch-up events, passes the touch to the dock and starts a scale-up tween. A
 * release by that finger ends the hold and scales the animal back down. Dragging upward past a
 * threshold hands the touch back to the dock as a release and destroys this component, whose
 * OnDestroy unhooks events and restores the normal pose and automatic drag.
 */
using UnityEngine;
using DG.Tweening;
using DPCommon;


namespace DRATEREX.Town.Core
{
    public class AnimalDockable : MonoBehaviour
    {
        private Animal animal;
        private AnimalDock animalDock;
	    private Vector2 touchPosition;
        private Sequence scaleSequence;
        private bool isTouch;
        private float dragLeaveDistance;
        private int fingerID = -1;

        public void Initialize( AnimalDock _animalDock )
        {
            animalDock = _animalDock;
            // The threshold scales with screen height: a 1700-pixel-tall screen gives 100 pixels
            // of upward travel.
            dragLeaveDistance = Screen.height / 17f;
            animal = GetComponent<Animal>();
            // Automatic drag start and stop stays off while docked; OnDestroy turns it back on.
            animal.Drag.Settings.autoStartStop = false;
            animal.Drag.Settings.raycastReceivers[0].OnTouch += OnTouch;
        }

        private void OnDestroy()
        {  
            if( scaleSequence != null )
            {
                scaleSequence.Kill();
            }
            animal.Drag.Settings.raycastReceivers[0].OnTouch -= OnTouch;
            DPInput.Instance.OnTouching -= OnTouching;
            DPInput.Instance.OnTouchUp -= OnTouchUp;
            animal.AnimalLimpManager.SetPose( AnimalLimpManager.AnimalPose.Normal );
            animal.Drag.Settings.autoStartStop = true;
        }

        private void OnTouch( DPRaycastHit touch )
        {
            // A fingerID of -1 means no finger is held, so a second touch during a hold is
            // ignored.
            if( isTouch == false && fingerID == -1 )
            {
                isTouch = true;
                fingerID = touch.touch.fingerId;
                touchPosition = touch.touch.touchPosition;
                DPInput.Instance.OnTouching += OnTouching;
                DPInput.Instance.OnTouchUp += OnTouchUp;
                animalDock.OnTouch( touch );
                scaleSequence = ItemTweener.ScaleUpItemDraggable( animal );
                
            }
        }

        private void OnTouching( DPTouch touch )
        {
            // Move events from any other finger are ignored.
            if( isTouch == true && touch.fingerId == fingerID )
            {
                animalDock.OnTouching( touch );
                // Only a rise in y beyond dragLeaveDistance from the first touch point counts;
                // sideways or downward movement keeps the animal docked.
                if( touch.touchPosition.y - touchPosition.y > dragLeaveDistance )
                {
                    animalDock.OnTouchUp( touch );
                    // Destroys only this component, not the animal; OnDestroy then does the
                    // unsubscribing because OnTouchFinished is not called on this path.
                    Destroy( this );
                }
            }
        }

        private void OnTouchUp( DPTouch touch )
        {
            if( isTouch == true && touch.fingerId == fingerID )
            {
                OnTouchFinished();
                animalDock.OnTouchUp( touch );
            }
        }

        public void OnTouchFinished()
        {
            isTouch = false;
            fingerID = -1;
            DPInput.Instance.OnTouching -= OnTouching;
            DPInput.Instance.OnTouchUp -= OnTouchUp;
            scaleSequence = ItemTweener.ScaleDownItemDraggable( animal );
        }
    }
}
