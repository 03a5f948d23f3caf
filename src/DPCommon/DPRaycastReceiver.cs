using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// Takes the touches that a raycast camera finds on the colliders of its object: the touch
    /// itself, the finger moving while it stays down, and a release over the object.
    /// </summary>
    public class DPRaycastReceiver : MonoBehaviour
    {
        public delegate void TouchHandler(DPRaycastHit hit);

        public event TouchHandler OnTouch;
        public event TouchHandler OnTouching;
        public event TouchHandler OnTouchAndRelease;

        public void OnReceiverTouch(DPRaycastHit hit)
        {
            Raise(OnTouch, hit);
        }

        public void OnReceiverTouching(DPRaycastHit hit)
        {
            Raise(OnTouching, hit);
        }

        public void OnReceiverTouchAndRelease(DPRaycastHit hit)
        {
            Raise(OnTouchAndRelease, hit);
        }

        private void Raise(TouchHandler handler, DPRaycastHit hit)
        {
            if (handler != null && enabled) {
                hit.raycastReceiver = this;
                handler(hit);
            }
        }
    }
}
