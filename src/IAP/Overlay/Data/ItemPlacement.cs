/*
 * Mutable pair of x and y floats, copied on assignment because it is a struct.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Data
{
    public struct ItemPlacement
    {
        public float x;
        public float y;

        public ItemPlacement(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
