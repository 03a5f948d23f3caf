/*
 * Controls a poop item that pets take from a pool. It tracks the action area it is attached to,
 * plays a smell effect while unwrapped, and is removed by a tap on the unwrapped poop. Removal
 * either fades the poop out over one second with a poof or happens at once. The instant form is
 * used whenever the scene prepares to save. Both forms end in OnFadeComplete, which interrupts the
 * area action, hides the poop, restores its alpha and hands it back to ItemDraggablePoolManager.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using DPCommon;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ItemPetPoop : ItemDraggable
    {
        [SerializeField]
        private SVGRenderer poopSVG;

        [SerializeField]
        private EffectController poofParticle;

        [SerializeField]
        private EffectController smellyEffect;

        /// <summary>
        /// Only detaching from this same area clears it, so detaching from another area leaves it
        /// unchanged.
        /// </summary>
        private ActionArea currentArea;
        public ActionArea CurrentArea
        {
            get
            {
                return currentArea;
            }
        }

        private Tween fadeTween;

        public override void Initialize()
        {
            base.Initialize();

            // Removing before adding keeps a reused pooled poop from subscribing twice.
            LocalSceneManager.Instance.OnScenePreparingSave -= OnScenePrepareSaving;
            LocalSceneManager.Instance.OnScenePreparingSave += OnScenePrepareSaving;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (fadeTween != null)
            {
                fadeTween.Kill();
            }
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            base.OnWrapEffectToggled(wrapped, fromSaveData);

            // The smell plays only while the poop is unwrapped.
            if (wrapped)
            {
                smellyEffect.Stop();
            }
            else
            {
                smellyEffect.Play();
            }
        }

        public void SetPoopType(ItemPetType type)
        {
            poopSVG.vectorGraphics = PetVisualManager.GetSVG(type).GetPoop();
        }

        protected override void OnItemTap()
        {
            // Read before base.OnItemTap unwraps it, so the tap that unwraps a poop does not
            // also remove it.
            bool wrapped = IsWrapped();
            base.OnItemTap();

            if (!wrapped)
            {
                DestroyPoop();
            }
        }

        /// <summary>
        /// Every poop removes itself instantly, with no fade, when the scene prepares to save.
        /// </summary>
        private void OnScenePrepareSaving()
        {
            DestroyPoop(false);
        }

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);

            currentArea = area;
        }

        public override void OnDetachedFromArea(ActionArea area)
        {
            base.OnDetachedFromArea(area);

            if (area == currentArea)
            {
                currentArea = null;
            }
        }

        public void DestroyPoop(bool fade = true)
        {
            if (fade)
            {
                // The poop goes inactive at once so it can't be used during the one-second fade.
                ToggleObject(ObjectState.InActive);

                // The SVG alpha fades to 0 over 1 second, and then OnFadeComplete finishes the
                // removal.
                fadeTween = DOTween.ToAlpha(() => poopSVG.color, x => poopSVG.color = x, 0f, 1f).OnComplete(OnFadeComplete);

                poofParticle.Play();
            }
            else
            {
                // A fade still running is killed, so its end does not take the poop away again.
                if (fadeTween != null)
                {
                    fadeTween.Kill();
                }

                OnFadeComplete();
            }
        }

        /// <summary>
        /// Shared end of both removal paths. The area action is interrupted before the object is
        /// disabled and returned to the pool.
        /// </summary>
        private void OnFadeComplete()
        {
            fadeTween = null;

            if (currentArea != null)
            {
                currentArea.InterruptAction(this);
            }

            gameObject.SetActive(false);
            // Opaque again, so the pet that takes it from the pool next shows it.
            Color color = poopSVG.color;
            color.a = 1f;
            poopSVG.color = color;
            ItemDraggablePoolManager.Instance.ReturnItem(this);
        }
    }
}
