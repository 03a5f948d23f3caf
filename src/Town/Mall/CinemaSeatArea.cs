/*
 * Seat slot that, when an item attaches, opens closed seats, hides both input objects and disables
 * the open collider for half a second. When the item leaves, it shows the opened input while the
 * seats are closed, and the closed input otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class CinemaSeatArea : ActionAreaAttachSlot
	{
		[SerializeField]
		private CinemaToggleSeats doorLogic;
		[SerializeField]
		private GameObject inputOpened;
		[SerializeField]
		private GameObject inputClosed;
		[SerializeField]
		private Collider2D inputOpenCollider;

		protected override void OnActionTriggered(ItemDraggable itemDraggable)
		{
			base.OnActionTriggered(itemDraggable);

			if(doorLogic.isClosed())
			{
				doorLogic.SetClose(false);
			}

            inputOpened.SetActive(false);
            inputClosed.SetActive(false);
            
            // Stopping first restarts the half-second window on every attach, so an older run
            // cannot re-enable the collider early.
            StopCoroutine("ColliderCorroutine");
            StartCoroutine("ColliderCorroutine");
        }

        IEnumerator ColliderCorroutine()
        {
            inputOpenCollider.enabled = false;
            yield return new WaitForSeconds(0.5f);
            inputOpenCollider.enabled = true;
        }

		protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			base.OnActionInterrupted(itemDraggable);

            inputOpened.SetActive(doorLogic.isClosed());
            inputClosed.SetActive(!doorLogic.isClosed());
        }
	}
}
