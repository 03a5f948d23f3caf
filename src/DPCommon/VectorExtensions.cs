using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// Copies of a vector with one component replaced.
    /// </summary>
    public static class VectorExtensions
    {
        public static Vector3 CopyChangeY(this Vector3 vector, float y)
        {
            return new Vector3(vector.x, y, vector.z);
        }

        public static Vector3 CopyChangeZ(this Vector3 vector, float z)
        {
            return new Vector3(vector.x, vector.y, z);
        }
    }
}
