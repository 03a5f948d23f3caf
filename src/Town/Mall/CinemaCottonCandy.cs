/*
 * Puts the cotton candy's food graphic back to index 0 and redraws it, skipping the redraw when
 * index 0 is already set; Initialize adds nothing to the base.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class CinemaCottonCandy : ItemConsumable
    {
        public void CreateCottonCandy()
        {
            if (FoodSVGIndex != 0)
            {
                FoodSVGIndex = 0;
                UpdateVisual();
            }
        }

        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
