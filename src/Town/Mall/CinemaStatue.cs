using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// Slot that takes tickets, moves each to the final point and then hands it back to the pool.
    /// </summary>
    public class CinemaStatue : ActionAreaAttachSlot
    {
        [Header("Statue Specific stuff")]
        [SerializeField] private EffectController particle;
        [SerializeField] private StreetSVGAnimator animator;
        [SerializeField] private Transform positionFinal;
        [SerializeField] private ActionAreaAttach pool = null;

        private const float moveDuration = 0.1f;
        private ItemDraggable lastTicket;
        private Tweener tweenerMoney;
        private string TicketPrintSound = "Theater_TicketPrint";
        private string TriunphantSound = "Theater_Triumphant";

        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            base.OnActionTriggered(itemDraggable);

            // Kept for the tween callback; a ticket arriving before the tween ends replaces it.
            lastTicket = itemDraggable;
            LocalSceneManager.Instance.SoundPlayer.Play(TicketPrintSound);
            tweenerMoney = itemDraggable.transform.DOMove(positionFinal.position, moveDuration).OnComplete(OnTweenFinish);
            // Flipping the direction on each ticket makes the animation alternate forward and
            // back.
            animator.direction = !animator.direction;
            animator.Play();
            particle.Play();
            
        }
        private void OnTweenFinish()
        {
            LocalSceneManager.Instance.SoundPlayer.Play(TriunphantSound);
            // The ticket leaves this slot before the pool takes it.
            InterruptAction(lastTicket);
            pool.TriggerAction(lastTicket, false);
        }

        /// <summary>
        /// Always free, so tickets can be dropped in one after another.
        /// </summary>
        public override bool IsSlotTaken()
        {
            return false;
        }

        private void OnDestroy()
        {
            if (tweenerMoney != null)
                tweenerMoney.Kill();
        }


        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && !item.IsWrapped();
        }
    }
}
