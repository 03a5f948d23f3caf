/*
 * A drinkable item; Fill marks it full by enabling its liquid graphic.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class ItemPopcornBox : ItemDrinkable
    {
        public void Fill()
        {
            liquidSVG.enabled = true;
        }
    }
}
