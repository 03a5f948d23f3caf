/*
 * Spins a tyre about its local z axis so its turning matches how far the vehicle moves. The radius
 * is measured once, from a child renderer, on first use.
 */
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallVehicleTyre : MonoBehaviour
    {
        private float? radius;
        private float angularVelocity;


        public void Roll(float linearVelocity)
        {
            if (!radius.HasValue)
            {
                GetRadius();
            }

            // Degrees per second are speed divided by circumference, times 360: radius 0.5 and
            // speed π give 360, one turn a second. The negation makes rightward motion turn the
            // tyre clockwise.
            angularVelocity = linearVelocity / (Mathf.PI * 2f * radius.Value) * 360f;

            transform.Rotate(0f, 0f, -angularVelocity * Time.deltaTime, Space.Self);
        }


        private void GetRadius()
        {
            Renderer tyreRenderer = GetComponentInChildren<Renderer>();
            if (tyreRenderer != null)
            {
                // Half the renderer's world width: its extents.
                radius = tyreRenderer.bounds.extents.x;
            }
            else
            {
                radius = 0f;
                Debug.LogWarning("MallVehicleTyre: no tyre render found under " + gameObject.name + " !");
            }
        }
    }
}
