using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A small door that swings open and shut by turning its transform between two local
    /// rotations. It starts in the serialized state.
    /// </summary>
    public class PetShopSmallDoorAnimation : MonoBehaviour
    {
        [SerializeField] private Transform door;
        [SerializeField] private Vector3 closedRotation = Vector3.zero;
        [SerializeField] private Vector3 openRotation = new Vector3(0f, 0f, 90f);
        [SerializeField] private float duration = 0.4f;
        [SerializeField] private bool isOpen;

        private Tweener swing;

        public bool IsOpen()
        {
            return isOpen;
        }

        /// <summary>
        /// A door still swinging turns round from where it is.
        /// </summary>
        public void Toggle()
        {
            isOpen = !isOpen;
            swing.Kill();
            swing = Door.DOLocalRotate(isOpen ? openRotation : closedRotation, duration).SetEase(Ease.OutQuad);
        }

        private Transform Door {
            get { return door != null ? door : transform; }
        }

        private void Awake()
        {
            Door.localEulerAngles = isOpen ? openRotation : closedRotation;
        }

        private void OnDestroy()
        {
            swing.Kill();
        }
    }
}
