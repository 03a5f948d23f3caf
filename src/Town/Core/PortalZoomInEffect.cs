/*
 * Plays the zoom into a portal. It hides the main UI and disables touch input on the camera. It
 * then tweens the orthographic camera toward a point while a white overlay fades in, and calls
 * back when done. ResetToDefault restores the UI, overlay, touch input and camera framing. It runs
 * on Awake and, after any running sequence is killed, whenever the application gains or loses
 * focus.
 */
using UnityEngine;
using DG.Tweening;
using DPCommon;
using SVGImporter;

namespace DRATEREX.Town.Core
{
    public class PortalZoomInEffect : MonoBehaviour
    {
        [SerializeField]
        private Camera camera;
        [SerializeField]
        private SVGRenderer whiteScreen;

        private Sequence zoomSequence;

        #region Methods

        private void Awake()
        {
            ResetToDefault();
        }

        private void OnApplicationFocus(bool isFocus)
        {
            // Switching away to an opened app or store and back leaves the town view reset instead
            // of zoomed in and white.
            TryKillSequence();
            ResetToDefault();
        }
        private void OnDestroy()
        {
            TryKillSequence();
        }
        private void TryKillSequence()
        {
            if(zoomSequence != null)
            {
                zoomSequence.Kill();
                zoomSequence = null;
            }
        }
        private void ResetToDefault()
        {
            MainUI.Instance.Show();
            whiteScreen.color = new Color(1, 1, 1, 0);
            camera.GetComponent<DPRaycastCamera>().enabled = true;
            // Default framing is the camera at the origin at z -10 with orthographic size 12.3;
            // ZoomToTarget starts from these values.
            camera.transform.position = new Vector3(0, 0, -10);
            camera.orthographicSize = 12.3f;
        }

        public void ZoomToTarget(Vector2 target, TweenCallback onCompleteAction)
        {
            MainUI.Instance.Hide();
            // Stays disabled for the whole zoom and is re-enabled only by ResetToDefault.
            camera.GetComponent<DPRaycastCamera>().enabled = false;
            zoomSequence = DOTween.Sequence();
            zoomSequence.Append(ZoomInCamera());
            zoomSequence.Join(MoveCameraToTarget(target));
            // The fade starts at 1 second and lasts 2 seconds, so it ends at 3 seconds together
            // with the zoom and the move, which is when the completion callback fires.
            zoomSequence.Insert(1, AnimateWhiteIn());
            zoomSequence.OnComplete(onCompleteAction);
        }

        private Tweener MoveCameraToTarget(Vector2 target)
        {
            Vector3 targetPosition = camera.transform.position;
            // Only x and y follow the target; z is kept, so the camera's depth is unchanged.
            targetPosition.x = target.x;
            targetPosition.y = target.y;

            return camera.transform.DOMove(targetPosition, 3);
        }
        private Tweener ZoomInCamera()
        {
            // Tweens orthographicSize from its current value to 1 over 3 seconds, through the
            // getter and setter below.
            return DOTween.To(GetCameraSize, SetCameraSize, 1f, 3f);

        }

        private float GetCameraSize()
        {
            return camera.orthographicSize;
        }
        private void SetCameraSize(float size)
        {
            camera.orthographicSize = size;
        }

        private Tweener AnimateWhiteIn()
        {
            // Animates only the alpha, to 1 over 2 seconds, and keeps the overlay's RGB.
            return DOTween.ToAlpha(GetWhiteScreenColor, SetWhiteScreenColor, 1f, 2f);
        }


        private Color GetWhiteScreenColor()
        {
            return whiteScreen.color;
        }

        private void SetWhiteScreenColor(Color backgroundColor)
        {
            whiteScreen.color = backgroundColor;
        }

        #endregion Methods
    }
}
