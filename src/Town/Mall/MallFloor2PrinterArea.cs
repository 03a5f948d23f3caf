/*
 * Acts as a printer tray. While it holds an object and is idle, Print plays a sound, fills the
 * first held CameraPicture with the given picture data and tweens it to moveOutPoint over 2.5 s.
 * When the tween ends, the picture is released from this area, activated and handed to tableArea.
 * isPrinting blocks further prints until then.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallFloor2PrinterArea : ActionAreaAttach
    {
        [SerializeField] private ActionAreaAttach tableArea;
        [SerializeField] private Transform moveOutPoint;

        private bool isPrinting;
        private Tweener moveOutTween;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (moveOutTween != null)
            {
                // Kill(true) completes the tween before killing it, so OnComplete still runs and
                // the picture is still passed on to the table.
                moveOutTween.Kill(true);
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            this.ToggleArea(ObjectState.InActive, true);
        }

        public bool CanPrint()
        {
            return possessedObjects.Count > 0 && !isPrinting;
        }

        public void Print(byte[] picturedata)
        {
            if (CanPrint())
            {
                LocalSceneManager.Instance.SoundPlayer.Play("Item_Picture_Print", this.transform);
                // If the first held object is not a CameraPicture, only the sound plays and
                // isPrinting stays false.
                var picture = possessedObjects[0] as CameraPicture;
                if (picture != null)
                {
                    // Uses the same 2.5 s value as the move-out tween in MoveOut.
                    picture.Print(picturedata, 2.5f);
                    MoveOut(picture);
                }
            }
        }

        void MoveOut(CameraPicture picture)
        {
            isPrinting = true;

            moveOutTween = picture.transform.DOMove(moveOutPoint.position, 2.5f).OnComplete(() =>
            {
                OnMovedOut(picture);
            });
        }

        void OnMovedOut(CameraPicture picture)
        {
            isPrinting = false;
            moveOutTween = null;
            this.InterruptAction(picture);
            picture.ToggleObject(ObjectState.Active);
            tableArea.TriggerAction(picture);
        }
    }

}
