/*
 * Gives the local position of the toy's mouth attach point as a Vector2, so the z value is
 * dropped.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ItemPetToy : ItemDraggable
    {
        [SerializeField]
        private Transform mouthAttachPoint;

        public Vector2 MouthAttachOffset()
        {
            return mouthAttachPoint.localPosition;
        }
    }
}
