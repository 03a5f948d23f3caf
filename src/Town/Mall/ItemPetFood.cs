/*
 * Handles pet food that starts in its wrapped form. If the item is not wrapped by the effect
 * manager and the food type is PetFoodWrapped, a tap plays the wrap effect, switches the food type
 * to unwrapped, refreshes the visual and plays a custom sound. The base tap then runs every time.
 */
using DRATEREX.Town.Core;
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ItemPetFood : ItemConsumable
    {
        protected override void OnItemTap()
        {
            if (!effectManager.IsWrapped && IsPetFoodWrapped())
            {
                EffectManager.PlayWrapEffect();
                TogglePetFoodWrap(false);

                if (customSounds.Count > 0)
                {
                    // FoodSVGIndex 0 or 1 plays the first custom sound and 2 or 3 the second. Any
                    // other index plays none.
                    if (FoodSVGIndex == 0 || FoodSVGIndex == 1)
						ItemSoundManager.Instance.PlayCustomItemSound(customSounds[0].name, transform, true);
                    if (FoodSVGIndex == 2 || FoodSVGIndex == 3)
						ItemSoundManager.Instance.PlayCustomItemSound(customSounds[1].name, transform, true);
                }
            }

            base.OnItemTap();
        }

        private bool IsPetFoodWrapped()
        {
            return FoodType == FoodItemTypes.PetFoodWrapped;
        }

        private void TogglePetFoodWrap(bool wrapped)
        {
            foodType = wrapped ? FoodItemTypes.PetFoodWrapped : FoodItemTypes.PetFoodUnWrapped;
            UpdateVisual();
        }
    }
}
