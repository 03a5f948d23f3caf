/*
 * Holds the toilet paper item and mirrors it with linkedPaper. linkedPaper is hidden at start,
 * shown when an item is positioned here, and hidden again when an interruption leaves the area
 * empty. Touching the area pulls the first held paper out: it is moved under this area's parent at
 * the touch point, the touch is passed to the paper's first raycast receiver, and the paper is
 * released from this area.
 */
using DRATEREX.Town.Core;
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class MallFloor2ToiletPaperArea : ActionAreaAttach
    {
        [SerializeField] private GameObject linkedPaper;

        public override void Initialize()
        {
            base.Initialize();
            linkedPaper.SetActive(false);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            if (!linkedPaper.activeSelf)
            {
                linkedPaper.SetActive(true);
            }

        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            if (possessedObjects.Count <= 0)
            {
                linkedPaper.SetActive(false);
            }
        }

        ItemDraggable GetPaper()
        {
            if (possessedObjects.Count > 0)
            {
                return (ItemDraggable)possessedObjects[0];
            }

            // An empty area yields null, and OnTouch then does nothing.
            return null;
        }

        public void OnTouch(DPRaycastHit hit)
        {
            var paper = GetPaper();
            if(paper != null)
            {
                // The paper is reparented and moved to hit.worldPosition before the touch is
                // forwarded, so the receiver gets it already at the touch point.
                paper.transform.parent = this.transform.parent;
                paper.transform.position = hit.worldPosition;
                paper.Drag.Settings.raycastReceivers[0].OnReceiverTouch(hit);
                // Ends with OnActionInterrupted, so the override above hides linkedPaper when no
                // held objects remain.
                OnActionInterrupted(paper);

            }
        }
    }
}
