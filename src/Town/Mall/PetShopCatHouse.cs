/*
 * Makes every pet in the house's attach areas look happy when a toy is triggered. It walks each
 * owned area and skips any that isn't an ActionAreaAttach. Each possessed ItemPet gets the Happy
 * face, with 1f passed along.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class PetShopCatHouse : SaveableObjectStatic
    {
        public void OnToyTriggered()
        {
            foreach (var area in ownedAreas)
            {
                var actionAreaAttach = area as ActionAreaAttach;
                if (actionAreaAttach != null)
                {
                    foreach (var item in actionAreaAttach.PossessedObjects)
                    {
                        //only play animation for pet
                        if(item is ItemPet)
                        {
                            (item as ItemPet).PetVisual.SetFace(ItemPetFaceType.Happy, 1f);
                        }
                    }
                }
            }
        }
    }
}
