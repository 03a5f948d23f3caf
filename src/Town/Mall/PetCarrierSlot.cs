/*
 * Handles the pet carrier slot, which works through a door. A tweened placement runs a coroutine
 * that first opens a closed door and waits 0.45 s, then toggles the door again and places the pet.
 * The pet's hat is hidden once the pet is positioned, and shown again when the action is
 * interrupted, which also cancels a pending placement. ToggleArea keeps the slot active only while
 * the door is open or the slot is empty.
 */
using DRATEREX.Town.Core;
using System.Collections;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class PetCarrierSlot : ActionAreaAttachSlot
	{
		[SerializeField]
		private PetShopSmallDoorAnimation door;

		private Coroutine delayPositionAnimalCoroutine;

		protected override void OnItemPositioned(ItemDraggable itemDraggable)
		{
			base.OnItemPositioned(itemDraggable);

			(itemDraggable as ItemPet).PetVisual.ToggleHatVisual(false);
		}

		protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			base.OnActionInterrupted(itemDraggable);

			if (delayPositionAnimalCoroutine != null)
			{
				StopCoroutine(delayPositionAnimalCoroutine);
			}

			(itemDraggable as ItemPet).PetVisual.ToggleHatVisual(true);
		}

		/// <summary>
		/// Only tweened placement waits for the door. Instant placement goes straight to the base
		/// method.
		/// </summary>
		protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
		{
			if (useTween)
			{
				delayPositionAnimalCoroutine = StartCoroutine(DelayPositionAnimal(itemDraggable, useTween, desiredPosition));
			}
			else
			{
				base.PositionItem(itemDraggable, useTween, desiredPosition);
			}
		}

		private IEnumerator DelayPositionAnimal(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
		{
			if (!door.IsOpen())
			{
				door.Toggle();
				yield return new WaitForSeconds(0.45f);
			}

			// This toggle runs in both cases. If the door was just opened, it flips the door again
			// after the wait.
			door.Toggle();
			base.PositionItem(itemDraggable, useTween, desiredPosition);
			yield return null;
		}

		public override void ToggleArea(ObjectState state, bool withChildren)
		{
			if (state != ObjectState.InActiveAndHiding)
			{
				// Every state except InActiveAndHiding is replaced: Active when the door is open or
				// the slot is empty, otherwise InActive, so a pet behind the shut door stays in.
				state = door.IsOpen() || PossessedObjects.Count == 0 ? ObjectState.Active : ObjectState.InActive;
			}
			
			base.ToggleArea(state, withChildren);
		}
	}
}
