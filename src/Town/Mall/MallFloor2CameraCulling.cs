/*
 * Turns the picture camera on only while this object's renderer is visible to some camera, and off
 * when it is not.
 */
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallFloor2CameraCulling : MonoBehaviour
    {
        [SerializeField]
        private Camera CameraPicture;

        public void OnBecameVisible()
        {
            CameraPicture.enabled = true;
        }

        public void OnBecameInvisible()
        {
            CameraPicture.enabled = false;
        }
    }
}
