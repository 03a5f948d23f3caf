/*
 * An attach area whose canWrap flag picks one of two behaviours. When canWrap is set, the area
 * refuses wrapped items. When canWrap is clear, it accepts them but switches wrapping off on an
 * item while its action runs, and switches it back on if that action is interrupted.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	public class ActionAreaAttachRejectWrappedItem : ActionAreaAttach {
		[SerializeField] bool canWrap;

		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			if(canWrap){
				if (item.IsWrapped()){
					return false;
				}
			}

			return base.CanItemTriggerArea(item, ignoreActiveStatus);
		}

		protected override void OnActionTriggered(ItemDraggable itemDraggable)
		{
			base.OnActionTriggered(itemDraggable);
			if (!canWrap)
			{
				itemDraggable.EffectManager.CanWrap = false;
			}
		}

		protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			base.OnActionInterrupted(itemDraggable);
			if (!canWrap)
			{
				itemDraggable.EffectManager.CanWrap = true;
			}
		}
	}
}
