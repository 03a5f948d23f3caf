/*
 * A wall rack of wrapping paper rolls whose first owned area holds one hidden paper item. Touching
 * a roll while that item is present plays the roll's unroll animation and sets the table's paper
 * to that roll's type. Dragging from a roll reveals the held paper item under the finger with that
 * type, then passes the touch on so the item is dragged. Each roll's type comes from the
 * WrappingWallPaper component on the touched receiver.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Mall
{
    public class MallFloor1WrappingWallPaperManager : Core.SaveableObjectStatic
    {
        [SerializeField]
        private MallFloor1WrappingTable warppingTable;
        [SerializeField]
        private List<WallPaperSvg> wallPaperSvgList;

        private Core.ActionAreaAttach actionArea;

        public override void Initialize ()
        {
            base.Initialize ();
            actionArea = ownedAreas [0] as Core.ActionAreaAttach;
        }

        public void OnTouch ( DPRaycastHit hit )
        {
            // Touches do nothing while the rack holds no paper item.
            if (actionArea.PossessedObjects.Count > 0)
            {
                Core.WrapEffectType paperType = GetPaperTypeFromHit( hit );
                PlayDragPaperAnimation( paperType );

                warppingTable.ChangePaperColor( paperType );
                Core.LocalSceneManager.Instance.SoundPlayer.Play("Item_Gift_Wrap_Unroll");
            }
        }

        public void OnTouchDrag( DPRaycastHit hit )
        {
            if (actionArea.PossessedObjects.Count > 0)
            {
                // Expects the held item to be an ItemWrappingPaper, and setting PaperType redraws
                // its SVG.
                ItemWrappingPaper paper = actionArea.PossessedObjects [0] as ItemWrappingPaper;
                paper.PaperType = GetPaperTypeFromHit( hit );

                // Moves the paper out from under the rack to the rack's parent before showing it
                // at the touch point.
                paper.transform.parent = transform.parent;
                paper.transform.position = hit.worldPosition;
                paper.ToggleObject (Core.ObjectState.Active);
                // Passes the current touch to the paper's first raycast receiver, so the same
                // gesture carries on as a drag of the paper.
                paper.Drag.Settings.raycastReceivers [0].OnReceiverTouch (hit);
            }
        }

        void PlayDragPaperAnimation (Core.WrapEffectType paperType)
        {
            // Every paper type needs an entry in wallPaperSvgList; without one, Find returns a
            // default entry whose animator is null.
            Core.StreetSVGAnimator animator = wallPaperSvgList.Find (wallPaper => wallPaper.paperType == paperType).animator;

            // Touching again while the roll is animating does not restart it.
            if (!animator.isPlaying)
            {
                animator.Restart();
            }
        }

        protected override void OnItemAttachedToOwnedArea (Core.ActionAreaAttach area, Core.ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea (area, item);
            // The held paper stays hidden until a drag pulls it out.
            item.ToggleObject (Core.ObjectState.InActiveAndHiding);
        }

        protected override void OnItemInPositionInOwnedArea (Core.ActionAreaAttach area, Core.ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea (area, item);
            item.ToggleObject (Core.ObjectState.InActiveAndHiding);
        }

        private Core.WrapEffectType GetPaperTypeFromHit( DPRaycastHit hit )
        {
            return hit.raycastReceiver.GetComponent<WrappingWallPaper>().PaperType;
        }

        [Serializable]
        public struct WallPaperSvg
        {
            public Core.WrapEffectType paperType;
            public Core.StreetSVGAnimator animator;
        }
    }
}
