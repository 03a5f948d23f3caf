/*
 * Saveable toilet paper whose Toggle only enables or disables its touch collider, leaving the
 * object itself visible.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallFloor2ToiletPaper : SaveableObjectStatic
    {
        [SerializeField] private Collider2D touchCollider;

        public void Toggle(bool isEnable)
        {
            touchCollider.enabled = isEnable;
        }

    }
}
