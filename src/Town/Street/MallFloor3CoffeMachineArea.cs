/*
 * A coffee-machine slot that fills drinkable items with a set color while it is switched on.
 * Toggle alternates between Open and Close. Open starts water and optional steam particles, a
 * squash-shake loop on the parent's scale and two sounds, and it fills any item already in the
 * slot and attaches the water stream to it. Close stops all of these and restores the parent
 * scale. While the machine is open, items that hover over or are positioned in the slot are
 * filled. Update pins the water particles to their initial world position even when they are
 * parented to an item.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Street
{
    public class MallFloor3CoffeMachineArea : ActionAreaAttachSlot
    {
        [SerializeField] private SimpleParticlePlayer particleWater;
        [SerializeField] private SimpleParticlePlayer particleSteam;
        [SerializeField] private Color fillColor;
        [SerializeField] private int shakeLoopTimes = 20;
        [SerializeField] private string soundName = "CoffeeMachine";

        private bool isOpen;

        private Vector3 originalParentScale;

        private int soundID;

        private Vector3 waterParticlePosition;

        private Tweener shakeTweener;

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (shakeTweener != null)
                shakeTweener.Kill();
        }

        public override void Initialize()
        {
            base.Initialize();

            // The scale is captured once so that both the shake's completion and Close can restore
            // it.
            originalParentScale = transform.parent.localScale;

            // The world position is recorded before any reparenting, so Update can hold the stream
            // here.
            waterParticlePosition = particleWater.transform.position;
        }

        public override void OnItemHovering(ItemDraggable item)
        {
            base.OnItemHovering(item);

            if (isOpen)
                FillItem(item);
        }

        #region Action
        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            if (isOpen)
                FillItem(itemDraggable);
        }

        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            base.OnActionTriggered(itemDraggable);

            if (isOpen)
                AttachParticleToItem(itemDraggable);
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);

            DettachParticleFromItem();
        }
        #endregion

        #region Open Close
        public void Toggle()
        {
            if (isOpen)
                Close();
            else
                Open();
        }

        private void Open()
        {
            isOpen = true;

            LocalSceneManager.Instance.SoundPlayer.Play("Item_CoffeeMachine", transform);

            particleWater.Play();

            if (particleSteam != null)
            {
                particleSteam.Play();
            }

            // Yoyo alternates direction on each loop. With the default 20 loops at 0.05 s each,
            // that gives ten out-and-back squashes over about one second, ending at the start
            // scale before ResetParentScale runs.
            shakeTweener = transform.parent.DOScale(new Vector3(1.05f, 0.98f), 0.05f).SetEase(Ease.Linear).SetLoops(shakeLoopTimes, LoopType.Yoyo).OnComplete(ResetParentScale);

            // Only the first possessed object is filled. A non-drinkable item there is skipped by
            // FillItem, but the stream still attaches to it.
            if (possessedObjects.Count > 0)
            {
                FillItem(possessedObjects[0] as ItemDraggable);
                AttachParticleToItem(possessedObjects[0] as ItemDraggable);
            }

            soundID = LocalSceneManager.Instance.SoundPlayer.Play(soundName, transform);
        }

        private void Close()
        {
            isOpen = false;

            LocalSceneManager.Instance.SoundPlayer.Stop("Item_CoffeeMachine", -1f);

            particleWater.Stop();

            if (particleSteam != null)
            {
                particleSteam.Stop();
            }

            // Killing the tweens on the parent stops an unfinished shake. The scale is then reset
            // directly, because a killed tween does not run its OnComplete.
            transform.parent.DOKill();

            ResetParentScale();

            LocalSceneManager.Instance.SoundPlayer.Stop(soundID, -1f);
        }
        #endregion

        private void FillItem(ItemDraggable item)
        {
            // Items that are not drinkable are ignored.
            var drink = item as ItemDrinkable;
            if (drink == null) return;

            drink.Fill(fillColor, true);
        }

        private void ResetParentScale()
        {
            transform.parent.localScale = originalParentScale;
        }

        private void AttachParticleToItem(ItemDraggable item)
        {
            if (item != null)
                particleWater.transform.parent = item.transform;
        }

        private void DettachParticleFromItem()
        {
            // The stream goes back under the machine when an action is interrupted, so it does not
            // stay attached to an item that has left.
            particleWater.transform.parent = transform;
        }

        private void Update()
        {
            // Overriding the position every frame keeps the stream fixed in place while its parent
            // item moves.
            if (isOpen)
                particleWater.transform.position = waterParticlePosition;
        }
    }
}
