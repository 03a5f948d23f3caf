using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    /// <summary>
    /// An item that is tipped over to pour out while it is held above an area, and turns back
    /// upright once it is no longer.
    /// </summary>
    public class StreetHouse1DumpItem : ItemDraggable
    {
        /// <summary>
        /// The part that tips; without it the item doesn't tip.
        /// </summary>
        [SerializeField]
        protected Transform dumpTransform;

        [SerializeField]
        protected Vector3 dumpEulerAngle = new Vector3(0, 0, 120);

        /// <summary>
        /// Degrees a second, both ways.
        /// </summary>
        [SerializeField]
        private float dumpSpeed = 360f;

        private Vector3 currentEulerAngle;
        private bool isDumping;

        protected override void OnHoveringOverArea(ActionArea area)
        {
            base.OnHoveringOverArea(area);
            isDumping = true;
        }

        /// <summary>
        /// The item keeps tipping in each frame that it hovered over an area since the last one.
        /// </summary>
        private void Update()
        {
            if (dumpTransform != null) {
                Vector3 target = isDumping ? dumpEulerAngle : Vector3.zero;
                currentEulerAngle = Vector3.MoveTowards(currentEulerAngle, target, dumpSpeed * Time.deltaTime);
                dumpTransform.localEulerAngles = currentEulerAngle;
            }
            isDumping = false;
        }
    }
}
