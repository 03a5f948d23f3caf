/*
 * Opens and closes door parts by tweening each part's local position to an open or a closed
 * reference point. Each DoorTweenerHelper owns one tween and kills a running one before starting
 * the next. All tweens are killed when the component is destroyed.
 */
using System;
using DG.Tweening;
using DPCommon;
using EasyEditor;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class SceneDoorByTweener : SceneDoorBase
    {
        [Inspector(group = "Door transforms")]
        [SerializeField]
        private DoorTweenerHelper[] doors;

        protected override void ToggleDoorVisual(bool on)
        {
            // All parts move together. canInteract is not cleared here, so a tap during a move
            // reverses it from the current position.
            if (on)
            {
                for (int i = 0; i < doors.Length; i++)
                {
                    doors[i].Open();
                }
            }
            else
            {
                for (int i = 0; i < doors.Length; i++)
                {
                    doors[i].Close();
                }
            }
        }

        private void OnDestroy()
        {
            for (int i = 0; i < doors.Length; i++)
            {
                doors[i].TryKillTweener();
            }
        }

        #region Nested

        // =================================
        // Nested
        // =================================

        [Serializable]
        private class DoorTweenerHelper
        {
            #region Members

            /// <summary>
            /// The moved part; the two references only supply target positions.
            /// </summary>
            [SerializeField]
            private Transform door;
            [SerializeField]
            private Transform openReference;
            [SerializeField]
            private Transform closeReference;
            [SerializeField]
            private float duration = 0.75f;
            [SerializeField]
            private Ease ease = Ease.InOutQuad;

            private Tweener doorTweener;

            #endregion Members

            #region API

            public void Open()
            {
                TryKillTweener();
                // The reference's localPosition becomes the door's local target, so the positions
                // match when the reference and the door share a parent.
                doorTweener = door.DOLocalMove(openReference.localPosition, duration).SetEase(ease);
            }
            public void Close()
            {
                TryKillTweener();
                doorTweener = door.DOLocalMove(closeReference.localPosition, duration).SetEase(ease);
            }
            public void TryKillTweener()
            {
                // Only a tween that is still playing is killed; a finished one is left as it is.
                if (doorTweener != null && doorTweener.IsPlaying())
                {
                    doorTweener.Kill();
                }
            }

            #endregion API
        }

        #endregion
    }
}
