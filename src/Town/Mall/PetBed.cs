/*
 * When the bed is wrapped or unwrapped, the sleep particle of a pet held in its first owned area's
 * first slot is turned off or on to match.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class PetBed : ItemDraggable
	{
		protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData)
		{
			base.OnWrapEffectToggled(wrapped, bySaveData);

			// Toggle particle on pet
			ActionAreaAttachSlot attachSlot = ownedAreas[0] as ActionAreaAttachSlot;
			if (attachSlot.PossessedObjects.Count > 0)
			{
				ItemPet pet = attachSlot.PossessedObjects[0] as ItemPet;

				if(pet != null)
				{
					pet.PetVisual.ToggleParticle(!wrapped);
				}
			}
		}
	}
}
