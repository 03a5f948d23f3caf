/*
 * Ticket slot on the cinema statue. An accepted ticket plays the print sound, flips and replays
 * the statue animation, fires the particle effect and tweens over 0.1 s to positionFinal. When the
 * tween completes, OnTweenFinish plays the triumphant sound, detaches the ticket and sends it to
 * the pool area. Wrapped items are refused.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class CinemaStatue : ActionAreaAttachSlot
    {
        [Header("Statue Specific stuff")]
        [SerializeField] private EffectController particle;
        [SerializeField] private StreetSVGAnimator animator;
        [SerializeField] private Transform positionFinal;
        [SerializeField] private ActionAreaAttach pool = null;

        private const float moveDuration = 0.1f;
        private Tweener tweenerMoney;
        private string TicketPrintSound = "Theater_TicketPrint";
        private string TriunphantSound = "Theater_Triumphant";

        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            base.OnActionTriggered(itemDraggable);

            LocalSceneManager.Instance.SoundPlayer.Play(TicketPrintSound);
            // Each tween hands its own ticket to the callback, so tickets dropped in quick
            // succession are each released.
            tweenerMoney = itemDraggable.transform.DOMove(positionFinal.position, moveDuration).OnComplete(() => OnTweenFinish(itemDraggable));
            // Toggling direction on every ticket makes the animation alternate between playing
            // forward and playing back.
            animator.direction = !animator.direction;
            animator.Play();
            particle.Play();
            
        }
        /// <summary>
        /// The ticket comes from the tween's own closure, so each callback releases the ticket it
        /// moved, not whichever ticket arrived last.
        /// </summary>
        private void OnTweenFinish(ItemDraggable ticket)
        {
            LocalSceneManager.Instance.SoundPlayer.Play(TriunphantSound);
            InterruptAction(ticket);
            pool.TriggerAction(ticket, false);
        }

        /// <summary>
        /// Always reporting the slot as free lets several tickets be in flight at once.
        /// </summary>
        public override bool IsSlotTaken()
        {
            return false;
        }

        private void OnDestroy()
        {
            // Only the most recently started tween is kept, and killing it stops its completion
            // callback from running after the statue is destroyed.
            if (tweenerMoney != null)
                tweenerMoney.Kill();
        }


        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return base.CanItemTriggerArea(item, ignoreActiveStatus) && !item.IsWrapped();
        }
    }
}
