/*
 * Listens to DPInput's shared touch events while enabled and remembers, per finger, which
 * receivers the touch landed on. At touch down the screen point becomes a world point, and a 2D
 * physics point query finds the receivers there. Those receivers get the touch and are stored
 * under the finger id. Moves go only to the stored receivers. At lift the entry is dropped, and
 * release goes to the stored receivers still under the finger.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// Sends the touches of its camera to the raycast receivers under the finger. In sorted mode
    /// only the receiver in front (by its sorting proxy) gets a touch; otherwise every receiver hit
    /// does, nearest first. A receiver that got the touch is told while the finger moves, and again
    /// if the finger lifts over it.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class DPRaycastCamera : MonoBehaviour
    {
        [SerializeField]
        private DPRaycastMode raycastMode = DPRaycastMode.Raycast2DSorted;

        [SerializeField]
        private LayerMask raycastMask = -1;

        private Camera raycastCamera;
        /// <summary>
        /// An entry lives from a finger's down until its up or until the camera is disabled, and it
        /// is stored even when empty.
        /// </summary>
        private readonly Dictionary<int, List<DPRaycastReceiver>> touchedReceivers = new Dictionary<int, List<DPRaycastReceiver>>();

        private void Awake()
        {
            raycastCamera = GetComponent<Camera>();
        }

        private void OnEnable()
        {
            DPInput.Instance.OnTouchDown += HandleTouchDown;
            DPInput.Instance.OnTouching += HandleTouching;
            DPInput.Instance.OnTouchUp += HandleTouchUp;
        }

        private void OnDisable()
        {
            DPInput.Instance.OnTouchDown -= HandleTouchDown;
            DPInput.Instance.OnTouching -= HandleTouching;
            DPInput.Instance.OnTouchUp -= HandleTouchUp;
            // A finger still down when the camera is disabled and enabled again gets neither moves
            // nor a release.
            touchedReceivers.Clear();
        }

        private void HandleTouchDown(DPTouch touch)
        {
            DPRaycastHit hit = Hit(touch);
            List<DPRaycastReceiver> receivers = ReceiversAt(hit.worldPosition);
            // ReceiversAt lists receivers front first in sorted mode, so keeping index 0 keeps the
            // front receiver; in the other mode every receiver hit stays, in raycast order.
            if (raycastMode == DPRaycastMode.Raycast2DSorted && receivers.Count > 1) {
                receivers.RemoveRange(1, receivers.Count - 1);
            }
            touchedReceivers[touch.fingerId] = receivers;

            foreach (DPRaycastReceiver receiver in receivers) {
                if (receiver != null) {
                    receiver.OnReceiverTouch(hit);
                }
            }
        }

        private void HandleTouching(DPTouch touch)
        {
            List<DPRaycastReceiver> receivers;
            if (touchedReceivers.TryGetValue(touch.fingerId, out receivers)) {
                DPRaycastHit hit = Hit(touch);
                foreach (DPRaycastReceiver receiver in receivers.ToArray()) {
                    if (receiver != null) {
                        receiver.OnReceiverTouching(hit);
                    }
                }
            }
        }

        private void HandleTouchUp(DPTouch touch)
        {
            List<DPRaycastReceiver> receivers;
            if (!touchedReceivers.TryGetValue(touch.fingerId, out receivers)) {
                return;
            }
            // After removal, further moves of this finger id are ignored until it lands again.
            touchedReceivers.Remove(touch.fingerId);

            DPRaycastHit hit = Hit(touch);
            List<DPRaycastReceiver> underFinger = ReceiversAt(hit.worldPosition);
            foreach (DPRaycastReceiver receiver in receivers) {
                // underFinger is not cut down to one in sorted mode, so a stored receiver that is
                // now behind another still gets its release.
                if (receiver != null && underFinger.Contains(receiver)) {
                    receiver.OnReceiverTouchAndRelease(hit);
                }
            }
        }

        private DPRaycastHit Hit(DPTouch touch)
        {
            Vector3 world = raycastCamera.ScreenToWorldPoint(touch.touchPosition);
            world.z = 0f;
            return new DPRaycastHit { touch = touch, worldPosition = world, camera = raycastCamera };
        }

        private List<DPRaycastReceiver> ReceiversAt(Vector2 worldPosition)
        {
            List<DPRaycastReceiver> receivers = new List<DPRaycastReceiver>();
            // A zero direction makes RaycastAll a point test that returns every collider on the
            // mask containing the point; the default mask of -1 means all layers.
            List<RaycastHit2D> hits = new List<RaycastHit2D>(Physics2D.RaycastAll(worldPosition, Vector2.zero, Mathf.Infinity, raycastMask));
            if (raycastMode == DPRaycastMode.Raycast2DSorted) {
                hits.Sort(CompareFrontFirst);
            }

            foreach (RaycastHit2D hit in hits) {
                foreach (DPRaycastReceiver receiver in hit.collider.GetComponents<DPRaycastReceiver>()) {
                    // A collider can carry several receivers, and all enabled ones count; Contains
                    // keeps a receiver once even if it is hit twice.
                    if (receiver.enabled && !receivers.Contains(receiver)) {
                        receivers.Add(receiver);
                    }
                }
            }
            return receivers;
        }

        /// <summary>
        /// Higher sorting layer first, then higher order; objects without a sorting proxy go last.
        /// </summary>
        private static int CompareFrontFirst(RaycastHit2D a, RaycastHit2D b)
        {
            IDPRaycastReceiverSortingProxy proxyA = a.collider.GetComponent<IDPRaycastReceiverSortingProxy>();
            IDPRaycastReceiverSortingProxy proxyB = b.collider.GetComponent<IDPRaycastReceiverSortingProxy>();
            // false sorts before true, so a hit with a proxy goes ahead of one without, and two
            // hits without a proxy compare equal.
            if (proxyA == null || proxyB == null) {
                return (proxyA == null).CompareTo(proxyB == null);
            }
            // B is compared with A to get a descending order: with A on layer 2 and B on layer 1,
            // 1.CompareTo(2) is -1, so A comes first.
            int byLayer = proxyB.GetSortingLayerValue().CompareTo(proxyA.GetSortingLayerValue());
            return byLayer != 0 ? byLayer : proxyB.GetOrderInLayer().CompareTo(proxyA.GetOrderInLayer());
        }
    }
}
