/*
 * Turns raycast-receiver touches into UnityEvents set up in the inspector: a tap, a drag past a
 * distance threshold, a quick touch-and-release, and the finger lifting. Initialize sets up
 * sorting in any mode and, during play, subscribes to its own or external receivers; OnDestroy
 * removes those subscriptions. One finger is tracked at a time. HandleOnTouch records its id,
 * position and time and subscribes to DPInput's touch-up, and HandleOnTouchUp clears them.
 * SetActive mutes the events but leaves the tracking running. The class also acts as a sorting
 * proxy through either a single renderer or a SortedRendererController.
 */
using System;
using UnityEngine;
using DPCommon;
using DRATEREX;
using EasyEditor;
using UnityEngine.Serialization;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Non-generic subclasses of UnityEvent, so Unity can serialize them and show them in the
    /// inspector.
    /// </summary>
    [Serializable]
    public class DPRaycastHitEvent : UnityEngine.Events.UnityEvent<DPRaycastHit> { }

    [Serializable]
    public class DPTouchEvent : UnityEngine.Events.UnityEvent<DPTouch> { }

    public class ObjectTappable : MonoBehaviour, ISortingProxy, IInitializeable, IDPRaycastReceiverSortingProxy
    {
        /// <summary>
        /// TryInitializeRendererController initializes an Own controller and sorts it in its area;
        /// an External one is left untouched.
        /// </summary>
        public enum SortedRendererControllerType
        {
            External,
            Own
        }

        protected enum ObjectTappableSortingMode
        {
            SortingRenderer,
            SortedRendererController
        }

        [Inspector(group="Object Tappable")]
        [SerializeField]
        protected ObjectTappableSortingMode sortingMode = ObjectTappableSortingMode.SortedRendererController;

        [Visibility("IsOwnSortingWithSortingRenderer")]
        [SerializeField]
        protected Renderer sortingRenderer;

        [Message(text = "Only 'OWN' SortedRendererController will be initialized here.")]
        [Visibility("IsOwnSortingWithSortedRendererController")]
        [SerializeField]
        protected SortedRendererControllerType sortedRendererControllerType;

        [Visibility("IsOwnSortingWithSortedRendererController")]
        [SerializeField]
        protected SortedRendererController sortedRendererController;

        [Visibility("IsOwnSortedRendererController")]
        [SerializeField]
        bool sortInArea;

        [Visibility("ShouldSortRendererControllerInArea")]
        [SerializeField]
        protected ActionAreaAttach sortingArea;
        /// <summary>
        /// Added to the order that GetOrderInLayer reports in both modes, but not applied in
        /// SetSortingLayerValueAndOrder. For example, a renderer order of 5 with an offset of 2
        /// reports 7.
        /// </summary>
        [SerializeField]
        protected int orderOffset;

        [SerializeField]
        protected DPRaycastHitEvent TouchAction;

        [SerializeField]
        bool advanced;

        [Visibility("advanced",true)]
        [SerializeField]
        protected bool externalInputReceivers;
        [Visibility("ShouldShowExternalReceivers")]
        [SerializeField]
        protected DPRaycastReceiver[] inputReceivers;

        [Visibility("advanced", true)]
        [SerializeField]
        protected DPRaycastHitEvent TouchDragAction;

        /// <summary>
        /// A negative value, such as the default of -1, means TouchDragAction is never invoked,
        /// because HandleOnTouching requires a value of zero or more.
        /// </summary>
        [Visibility("ShouldShowDragTriggerDistance")]
        [SerializeField]
        protected float dragEventTriggerDistance = -1;

        [Visibility("advanced", true)]
        [SerializeField]
        protected DPRaycastHitEvent TouchAndReleaseAction;

        [Visibility("advanced", true)]
        [SerializeField]
        protected DPTouchEvent TouchUpAction;

        Vector2 touchPosition;
        float touchTime;
        bool hasTriggeredDrag;
        /// <summary>
        /// A value of -1 means no finger is being tracked. Any other value is the fingerId of the
        /// touch that started on this object.
        /// </summary>
        int touchID = -1;

        /// <summary>
        /// Measured in seconds against touchTime. With a touch at 3.0, a release at 3.8 fires the
        /// event and a release at 4.2 does not.
        /// </summary>
        float releaseTimeLimit = 1;
        bool isEnabled = true;

        protected bool IsOwnSortingWithSortingRenderer()
        {
            return sortingMode == ObjectTappableSortingMode.SortingRenderer;
        }

        protected bool IsOwnSortingWithSortedRendererController()
        {
            return sortingMode == ObjectTappableSortingMode.SortedRendererController;
        }

        protected bool ShouldShowExternalReceivers()
        {
            return advanced && externalInputReceivers;
        }

        protected bool ShouldShowDragTriggerDistance()
        {
            // The drag distance matters only when the drag event has persistent listeners, so the
            // field is hidden otherwise.
            return TouchDragAction.GetPersistentEventCount()!=0;
        }

        protected bool IsOwnSortedRendererController()
        {
            return sortingMode == ObjectTappableSortingMode.SortedRendererController && sortedRendererControllerType == SortedRendererControllerType.Own; 
        }

        protected bool ShouldSortRendererControllerInArea()
        {
            return sortingMode == ObjectTappableSortingMode.SortedRendererController && sortInArea;
        }

        /// <summary>
        /// Unhooks every handler this object added so the receivers and the DPInput singleton hold
        /// no callbacks to a destroyed object: the external receivers, or else its own.
        /// </summary>
        protected virtual void OnDestroy()
        {
            // DPInput may already be destroyed during teardown, hence the check before
            // unsubscribing.
            if (DPInput.Instance != null)
            {
                DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
            }

            // For own receivers this is a fresh GetComponent result; a null entry is skipped by
            // UnListenToReceiver.
            DPRaycastReceiver[] receivers = GetInputReceivers();
            for (int i = 0; i < receivers.Length; i++)
            {
                UnListenToReceiver(receivers[i]);
            }
            TouchAction = null;
            TouchAndReleaseAction = null;
            TouchDragAction = null;
            TouchUpAction = null;
        }

        /// <summary>
        /// Sorting setup also runs in edit mode, but input hooks are only added during play.
        /// </summary>
        public virtual void Initialize()
        {
            TryInitializeRendererController();
            if (!Application.isPlaying)
                return;

            ListenToInputReceivers();
        }

        public void SetActive(bool active)
        {
            isEnabled = active;
        }
        private void TryInitializeRendererController()
        {
            if (sortingMode == ObjectTappableSortingMode.SortedRendererController)
            {
                if (sortedRendererController != null)
                {

                    if (sortedRendererControllerType == SortedRendererControllerType.Own)
                    {
                        sortedRendererController.Initialize();
                        if (sortInArea && sortingArea != null)
                        {
                            // Sorts the object by its current position inside the assigned area.
                            sortingArea.SortInArea(this, transform.position);
                        }
                    }
                }
                else
                {
                    Debug.LogError("ObjectTappable: no sortedRendererController assigned on " + gameObject.name, this);
                }
            }
        }

        private void ListenToInputReceivers()
        {
            if(!externalInputReceivers)
            {
                DPRaycastReceiver raycastReceiver = GetComponent<DPRaycastReceiver>();
                if (raycastReceiver != null)
                {
                    ListenToReceiver(raycastReceiver);
                }
                else
                {
                    Debug.Log("ObjectTappable : Missing RaycastReceiver!",this);
                }
            }
            else
            {
                // With externalInputReceivers set, inputReceivers has to be assigned; null entries
                // in the array are skipped.
                for (int i = 0; i < inputReceivers.Length; i++)
                {
                    ListenToReceiver(inputReceivers[i]);
                }
            }
        }

        /// <summary>
        /// Hooks only the callbacks that have persistent listeners, so runtime AddListener calls
        /// alone never receive input. OnTouch is needed for tap, touch-up, release and drag alike,
        /// because it records the finger, the time and the touch-up hook.
        /// </summary>
        private void ListenToReceiver(DPRaycastReceiver receiver)
        {
            if (receiver != null)
            {
                bool listenToTouches = TouchAction.GetPersistentEventCount() > 0;
                bool listenToReleases = TouchAndReleaseAction.GetPersistentEventCount() > 0;
                bool listenToDrag = TouchDragAction.GetPersistentEventCount() > 0;
                bool listenToTouchUp = TouchUpAction.GetPersistentEventCount() > 0;

                if (listenToReleases)
                {
                    receiver.OnTouchAndRelease += HandleOnTouchAndRelease;
                }
                if (listenToDrag)
                {
                    receiver.OnTouching += HandleOnTouching;
                }
                if (listenToTouches || listenToTouchUp || listenToReleases || listenToDrag)
                {
                    receiver.OnTouch += HandleOnTouch;
                }
            }
        }

        /// <summary>
        /// Removes all three handlers whether or not they were added; removing a handler that is
        /// not attached leaves a C# event unchanged.
        /// </summary>
        private void UnListenToReceiver(DPRaycastReceiver receiver)
        {
            if (receiver != null)
            {
                receiver.OnTouchAndRelease -= HandleOnTouchAndRelease;
                receiver.OnTouching -= HandleOnTouching;
                receiver.OnTouch -= HandleOnTouch;
            }
        }

        protected DPRaycastReceiver[] GetInputReceivers()
        {
            if (externalInputReceivers)
            {
                return inputReceivers;
            }
            else
            {
                return new DPRaycastReceiver[] { GetComponent<DPRaycastReceiver>() };
            }
        }

        /// <summary>
        /// Fires at most once per touch, when the tracked finger moves strictly farther than the
        /// threshold from where it went down. With a threshold of 10 and a touch-down at (0,0), a
        /// move to (6,8) at distance 10 does not fire, but a move to (6,9) does.
        /// </summary>
        void HandleOnTouching(DPRaycastHit touch)
        {
            if (TouchDragAction.GetPersistentEventCount() == 0)
                return;
            if (dragEventTriggerDistance >= 0 &&
                touch.touch.fingerId == touchID &&
                hasTriggeredDrag == false)
            {
                if (Vector3.Distance(touch.touch.touchPosition, touchPosition) > dragEventTriggerDistance)
                {
                    // The flag is set even while disabled, so re-enabling during the same touch
                    // does not fire a late drag.
                    hasTriggeredDrag = true;
                    if(isEnabled)
                        TouchDragAction.Invoke(touch);
                }
            }
        }

        /// <summary>
        /// Touches are ignored while a finger is already tracked, so a second finger cannot replace
        /// the first. The touch-up handler is added once per tracked touch and removed in
        /// HandleOnTouchUp.
        /// </summary>
        void HandleOnTouch(DPRaycastHit touch)
        {
            if (touchID != -1)
                return;

            DPInput.Instance.OnTouchUp += HandleOnTouchUp;

            touchID = touch.touch.fingerId;
            hasTriggeredDrag = false;

            touchPosition = touch.touch.touchPosition;
            touchTime = Time.time;
            if (isEnabled)
                TouchAction.Invoke(touch);
        }

        void HandleOnTouchAndRelease(DPRaycastHit touch)
        {
            // Relies on touchTime set by HandleOnTouch, which is why OnTouch is hooked whenever
            // releases are.
            if (Time.time - touchTime > releaseTimeLimit)
                return;
            if (isEnabled)
                TouchAndReleaseAction.Invoke(touch);
        }

        void HandleOnTouchUp(DPTouch touch)
        {
            // The touch-up comes from DPInput for every finger, so other fingers are filtered out
            // here. Lifting the tracked finger ends tracking even if it was lifted away from this
            // object.
            if (touchID != touch.fingerId)
                return;

            DPInput.Instance.OnTouchUp -= HandleOnTouchUp;

            hasTriggeredDrag = false;
            touchID = -1;

            if (isEnabled)
                TouchUpAction.Invoke(touch);
        }

        public virtual void SetSortingLayerValueAndOrder(int sortingLayerValue, int sortingOrder)
        {
            // In SortingRenderer mode this call does nothing; the renderer keeps its own layer and
            // order.
            if (sortingMode == ObjectTappableSortingMode.SortedRendererController)
            {
                sortedRendererController.SetSortingLayerAndRelativeSortingOrder(sortingLayerValue, sortingOrder);
            }
        }

        public virtual int GetSortingLayerValue()
        {
            int sortingLayerValue=0;
            // Returns 0 for any mode not handled in the switch. Renderer mode needs
            // sortingRenderer to be assigned, and controller mode needs sortedRendererController.
            switch (sortingMode)
            {
                case ObjectTappableSortingMode.SortingRenderer:
                    sortingLayerValue = SortingLayer.GetLayerValueFromID(sortingRenderer.sortingLayerID);
                    break;
                case ObjectTappableSortingMode.SortedRendererController:
                    sortingLayerValue = sortedRendererController.GetTopSortingLayerValue();
                    break;
            }
            return sortingLayerValue;
        }

        public virtual int GetOrderInLayer()
        {
            int orderInLayer=0;
            switch (sortingMode)
            {
                case ObjectTappableSortingMode.SortingRenderer:
                    orderInLayer = sortingRenderer.sortingOrder + orderOffset;
                    break;
                case ObjectTappableSortingMode.SortedRendererController:
                    orderInLayer = sortedRendererController.GetTopOrderInLayer() + orderOffset;
                    break;
            }
            return orderInLayer;
        }
    }
}
