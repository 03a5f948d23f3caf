using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Where an item sits on its owner: its position and rotation in the owner's space.
    /// </summary>
    public struct LocalPositionData
    {
        public Vector3 localPosition;
        public Quaternion localRotation;

        public LocalPositionData(ItemDraggable item)
        {
            Transform owner = item.Parent.transform;
            localPosition = owner.InverseTransformPoint(item.transform.position);
            localRotation = Quaternion.Inverse(owner.rotation) * item.transform.rotation;
        }
    }
}
