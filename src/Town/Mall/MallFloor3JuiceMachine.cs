/*
 * A juice machine that blends the fruits in one attach area into a colour and animates the
 * squeeze. The finished juice is then poured into a drinkable item held in a second slot area. A
 * tap calls OnClick, which leads to Squeeze; the tween's completion calls SqueezeFinished and then
 * FlowOut, and the front animator's completion calls FlowOutOver. The isFlowOut flag marks the
 * pouring window, and TryToFillGlass, reached from hover, attach and a delayed invoke, only fills
 * during it. Between Squeeze and FlowOutOver, the tap collider and the squeeze area are disabled,
 * so a second squeeze cannot overlap the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SVGImporter;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class MallFloor3JuiceMachine : SaveableObjectStatic
    {
        #region Inspector

        [SerializeField]
        private Transform joystick;

        [SerializeField]
        private BoxCollider2D tapCollider;

        [SerializeField]
        private SVGRenderer backSVG;

        [SerializeField]
        private SVGRenderer frontSVG;

        [SerializeField]
        private StreetSVGAnimator mixingAnimationBack;

        [SerializeField]
        private SVGAnimatorExtension mixingAnimationFront;

        [SerializeField]
        private EffectController mixingParticle;

        [SerializeField]
        private EffectController flowOutParticle;

        [SerializeField]
        private Transform fallDownTargetPoint;

        #endregion

        /// <summary>
        /// Default only until Initialize replaces it with the back animator's duration, so the
        /// shake, the move and the shrink all last as long as the mixing animation.
        /// </summary>
        private float mixingTime = 2f;

        /// <summary>
        /// True from FlowOut until FlowOutOver; a glass is filled only inside this window.
        /// </summary>
        private bool isFlowOut;

        private ActionAreaAttach squeezeArea;
        private ActionAreaAttachSlot fillArea;
        private Color juiceColor;
        /// <summary>
        /// Held so OnDestroy can cancel the pending fill if the machine goes away mid-pour.
        /// </summary>
        private IEnumerator currentInvoke;
        private Sequence sequence;

        /// <summary>
        /// Cancels the pending invoke and kills the tween so neither calls back into a destroyed
        /// object.
        /// </summary>
        private void OnDestroy()
        {
            if (currentInvoke != null)
            {
                InvokeHelper.CancelInvoke(currentInvoke);
            }
            if (sequence != null)
            {
                sequence.Kill();
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // Relies on the owned-area order: index 0 must be the fruit area and index 1 the glass
            // slot, otherwise the casts yield null.
            squeezeArea = ownedAreas[0] as ActionAreaAttach;
            fillArea = ownedAreas[1] as ActionAreaAttachSlot;
            mixingTime = mixingAnimationBack.Duration;
        }

        protected override void OnItemHoveringInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemHoveringInOwnedArea(area, item);
            TryToFillGlass();
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            TryToFillGlass();
        }

        public void OnClick()
        {
            // An empty fruit area does nothing, so GetJuiceColor never sees an empty list.
            if (squeezeArea.PossessedObjects.Count > 0)
            {
                juiceColor = GetJuiceColor();
                Squeeze();
            }

        }

        #region Private Logic

        private void Squeeze()
        {
            tapCollider.enabled = false;
            // Locks out new fruit and further taps until FlowOutOver reopens them.
            squeezeArea.ToggleArea(ObjectState.InActive);
            // The lever tilts to -10 degrees while mixing and returns to 40 degrees when pouring
            // ends.
            joystick.transform.localEulerAngles = new Vector3(0, 0, -10);

            backSVG.color = juiceColor;
            frontSVG.color = juiceColor;

            mixingAnimationBack.Restart();
            mixingAnimationFront.Play("mix");

            backSVG.gameObject.SetActive(true);
            frontSVG.gameObject.SetActive(true);

            mixingParticle.Play(juiceColor);

            sequence = DOTween.Sequence();

            Transform itemTransform = squeezeArea.PossessedObjects[0].transform;
            // Each fruit flips between its local x and the mirrored -x every 0.1 s in yoyo loops,
            // which makes a shake. With mixingTime 2 this is about 20 loops, so the shake lasts as
            // long as the fall and the shrink to 0.4 joined beside it.
            sequence.Append(itemTransform.DOLocalMoveX(-itemTransform.localPosition.x, 0.1f).SetLoops((int)(mixingTime / 0.1f), LoopType.Yoyo));
            sequence.Join(itemTransform.DOMove(fallDownTargetPoint.position, mixingTime));
            sequence.Join(itemTransform.DOScale(new Vector3(0.4f, 0.4f, 0.4f), mixingTime));

            // Starts at 1 because the first fruit was appended above; every other fruit is joined
            // so all of them animate at the same time.
            for (int i = 1; i < squeezeArea.PossessedObjects.Count; i++)
            {
                itemTransform = squeezeArea.PossessedObjects[i].transform;
                sequence.Join(itemTransform.DOLocalMoveX(-itemTransform.localPosition.x, 0.1f).SetLoops((int)(mixingTime / 0.1f), LoopType.Yoyo));
                sequence.Join(itemTransform.DOMove(fallDownTargetPoint.position, mixingTime));
                sequence.Join(itemTransform.DOScale(new Vector3(0.4f, 0.4f, 0.4f), mixingTime));
            }
            // Fires once the longest joined tween, about mixingTime long, has ended.
            sequence.OnComplete(SqueezeFinished);

            LocalSceneManager.Instance.SoundPlayer.Play("Item_JuicerMachine", transform);
        }

        private void SqueezeFinished()
        {
            // Fruits are hidden, their scale reset from 0.4, released from the area and handed to
            // the scene manager as orphans before the pour begins.
            foreach (ItemDraggable item in squeezeArea.PossessedObjects)
            {
                item.gameObject.SetActive(false);
                item.transform.localScale = Vector3.one;
                squeezeArea.InterruptAction(item);
                LocalSceneManager.Instance.NotifyOrphanItem(item);
            }
            FlowOut();
        }

        private void FlowOut()
        {
            isFlowOut = true;
            mixingParticle.Stop();
            backSVG.gameObject.SetActive(false);
            mixingAnimationFront.Play("reduce");
            // The listener is removed again in FlowOutOver, so it fires once per squeeze.
            mixingAnimationFront.OnComplete.AddListener(FlowOutOver);
            flowOutParticle.Play(juiceColor);

            // A glass already waiting in the slot is filled 0.3 s into the pour; a glass placed
            // later is filled by the hover or attach handlers while isFlowOut is still true.
            currentInvoke = InvokeHelper.Invoke(TryToFillGlass, 0.3f);
            LocalSceneManager.Instance.SoundPlayer.Stop("Item_JuicerMachine");
            LocalSceneManager.Instance.SoundPlayer.Play("Item_Drink_Pour", transform);
        }

        private void FlowOutOver(StreetSVGAnimator svgAnimator)
        {
            isFlowOut = false;
            mixingAnimationFront.gameObject.SetActive(false);
            mixingAnimationFront.OnComplete.RemoveListener(FlowOutOver);
            flowOutParticle.Stop();
            squeezeArea.ToggleArea(ObjectState.Active);
            tapCollider.enabled = true;
            joystick.transform.localEulerAngles = new Vector3(0, 0, 40);

            LocalSceneManager.Instance.SoundPlayer.Stop("Item_Drink_Pour");
        }

        private void TryToFillGlass()
        {
            // Outside the pour, or with an empty slot, nothing is filled.
            if (isFlowOut && fillArea.PossessedObjects.Count > 0)
            {
                (fillArea.PossessedObjects[0] as ItemDrinkable).Fill(juiceColor);
            }
        }

        private Color GetJuiceColor()
        {
            var fruits = squeezeArea.PossessedObjects;

            // Each later fruit is blended half-and-half with the running colour, so later fruits
            // weigh more. For fruits A, B and C the result is (A + B) / 4 + C / 2. A single fruit
            // gives its own colour.
            Color color = (fruits[0] as ItemConsumable).FoodColor;
            for (int i = 1; i < fruits.Count; i++)
            {
                Color blendColor = (fruits[i] as ItemConsumable).FoodColor;
                color = Color.Lerp(color, blendColor, 0.5f);
            }
            return color;
        }

        #endregion
    }
}
