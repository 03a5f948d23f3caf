/*
 * A draggable sheet of wrapping paper that wraps the item it is dropped on and then goes back to
 * its holder area. Its paper type selects an SVG from WrappingPaperManager, and setting the type
 * redraws the sheet. On drag end it raycasts at the drop point for the first small or big item
 * other than itself and wraps that item if the item's effect manager allows. It then runs the
 * usual drag-end cleanup and snaps back to parentArea, the first area it triggered, which must be
 * set before any drag ends.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DPCommon;

namespace DRATEREX.Town.Mall
{
    public class ItemWrappingPaper : ItemDraggable 
    {
        [SerializeField]
        private SVGImporter.SVGRenderer paperSVG;
        [SerializeField]
        private WrapEffectType paperType;

        private ActionArea parentArea;

        public WrapEffectType PaperType
        {
            get{ 
                return paperType; 
            }

            set{
                paperType = value;
                UpdateVisual ();
            }
        }

        /// <summary>
        /// Reading Instance loads the manager asset when none is cached, so the redraw is skipped
        /// only when that load returns null.
        /// </summary>
        public void OnValidate ()
        {
            if (WrappingPaperManager.Instance != null)
            {
                UpdateVisual ();
            }
        }

        void UpdateVisual ()
        {
            WrappingPaperManager.WrappingPaperData data = WrappingPaperManager.GetWrappingPaperData (paperType);
            paperSVG.vectorGraphics = data.wallPaperSvg;
        }

        /// <summary>
        /// Only the first area is kept, and later triggers never change the paper's home.
        /// </summary>
        public override void OnItemTriggeredArea (ActionArea area)
        {
            if (parentArea == null)
            {
                parentArea = area;
            }
        }

        protected override void HandleOnDragEndSpecificActions ()
        {
           

			// Runs before the paper is moved back, so the raycast still sees whatever lies under
			// the drop point.
			TryToWrapItem();
            if (scaleUpOnDrag)
            {
                TryKillScaleSequence();
                scaleSequence = ItemTweener.ScaleDownItemDraggable(this);
            }

            LocalSceneManager.Instance.CameraController.RemoveDynamicTarget(this);

            if (onDraggingSoundId != -1)
            {
                ItemSoundManager.Instance.StopCustomItemSound(onDraggingSoundId);
                onDraggingSoundId = -1;
            }

            // Puts the paper back at its home area and forces that area's action on it.
            transform.position = parentArea.transform.position;
            parentArea.ForceTriggerAction(this);
		}

		void TryToWrapItem(){
			List<ItemDraggable> raycastObjetcs;
			List<RaycastHit2D> raycastResults;
			SortedRaycaster.RaycastForwardSorted<ItemDraggable> (raycastTransform.position, raycastMask, out raycastObjetcs, out raycastResults);

			for (int i = 0; i < raycastObjetcs.Count; i++)
			{
				ItemDraggable item = raycastObjetcs [i];

                // Only small and big items can be wrapped, and the paper itself may show up among
                // the hits, so it is skipped.
                if (item.Size == ItemDraggableSize.ItemSmall || item.Size == ItemDraggableSize.ItemBig)
                {
                    if (item != this)
                    {
                        WrapItem(raycastObjetcs[i]);
                        // Stops at the first match in the sorted hit list, so each drop wraps at
                        // most one item.
                        return;
                    }
                    
                }          
            }
		}

		private void WrapItem (ItemDraggable item)
		{
            if (item.EffectManager.CanWrap)
            {
                item.EffectManager.PlayWrapEffect();
                item.EffectManager.WrapItem(paperType, true);
                LocalSceneManager.Instance.SoundPlayer.Play("TakeAway");
                ItemSoundManager.Instance.PlayGeneralWrapping(transform);
            }	
		}
	}
}
