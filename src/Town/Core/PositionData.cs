/*
 * Value snapshot of a transform's world position and rotation.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public struct PositionData
    {
        public Vector3 position;
        public Quaternion rotation;

        /// <summary>
        /// Reads world-space values, not local ones.
        /// </summary>
        public PositionData(Transform t)
        {
            position = t.position;
            rotation = t.rotation;
        }
    }
}
