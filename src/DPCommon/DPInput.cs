/*
 * Polls Unity's touches once per frame in Update, copies each into a DPTouch with its finger id
 * and screen position, and routes it to one of three events by touch phase. One shared instance is
 * created on first access and kept across scene loads, and it serves every subscriber, such as the
 * raycast cameras.
 */
using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// Reads the device's touches every frame and raises them: down when a finger lands, touching
    /// while it stays, up when it lifts. Disabled input raises nothing.
    /// </summary>
    public class DPInput : MonoBehaviour
    {
        public delegate void TouchHandler(DPTouch touch);

        private static DPInput instance;

        public event TouchHandler OnTouchDown;
        public event TouchHandler OnTouching;
        public event TouchHandler OnTouchUp;

        private bool inputEnabled = true;

        /// <summary>
        /// Creates its own GameObject the first time it is read, so subscribing through Instance is
        /// enough to start polling.
        /// </summary>
        public static DPInput Instance {
            get {
                if (instance == null) {
                    GameObject go = new GameObject("DPInput");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<DPInput>();
                }
                return instance;
            }
        }

        public void EnableInput()
        {
            inputEnabled = true;
        }

        public void DisableInput()
        {
            inputEnabled = false;
        }

        private void Update()
        {
            // A finger that lifts while input is disabled never raises up, and one that lands then
            // raises touching afterwards but never down.
            if (!inputEnabled) {
                return;
            }

            for (int i = 0; i < Input.touchCount; i++) {
                Touch touch = Input.GetTouch(i);
                DPTouch dpTouch = new DPTouch {
                    fingerId = touch.fingerId,
                    touchPosition = touch.position
                };

                switch (touch.phase) {
                    case TouchPhase.Began:
                        Raise(OnTouchDown, dpTouch);
                        break;
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                        Raise(OnTouching, dpTouch);
                        break;
                    // Ended and Canceled both arrive here, so a cancelled touch counts as a lift.
                    default:
                        Raise(OnTouchUp, dpTouch);
                        break;
                }
            }
        }

        private static void Raise(TouchHandler handler, DPTouch touch)
        {
            if (handler != null) {
                handler(touch);
            }
        }
    }
}
