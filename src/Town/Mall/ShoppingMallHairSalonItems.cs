/*
 * Three hair tools. The scissors run an open and close blade loop while dragged and loop a cutting
 * sound while a raycast just above them hits a hair-change area. The shaver turns on when held
 * past 0.2 s or switched by a tap, and while an animal holds it, it follows that animal's dock and
 * sleep events. The spray tilts its body on drag start, sprays once the tilt completes, and stops
 * on drag end or any wrap change. Each keeps the id returned by ItemSoundManager to stop its
 * looping sound, and kills its tweens on destroy.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Mall
{
    public class ShoppingMallHairSalonScissors : ItemHairCutter
    {
        private const float leftRotation = -20;
        private const float rightRotation = 20;
        [SerializeField] private Transform leftSide;
        [SerializeField] private Transform rightSide;
        private Tween leftTween;
        private Tween rightTween;
        private bool animate;
        private const string itemUseSound = "Item_Scissors";

        /// <summary>
        /// True from Play until Stop, so the sound starts once per entry into a hair area and stops
        /// once per exit, not every drag frame.
        /// </summary>
        private bool IsDraggingOverAnimals;
        private int soundID = -1;

        protected override void HandleOnDraggingSpecificActions()
        {
            base.HandleOnDraggingSpecificActions();

            // A wrapped pair still runs the base dragging and the blade animation but never starts
            // the cutting sound.
            if (IsWrapped())
            {
                return;
            }
            
            List<ActionAreaChangeHair> hits = new List<ActionAreaChangeHair>();

            // The ray starts 3 units above the item; hits is typed to hair-change areas, so only
            // those count.
            if (SortedRaycaster.RaycastForwardUnsorted((Vector2)transform.position + (Vector2.up * 3), -1, out hits) && hits.Count > 0)
            {
                if (!IsDraggingOverAnimals)
                {
                    Play();
                }
            }

            // Stop is only called if Play had started the sound.
            if (hits.Count < 1 && IsDraggingOverAnimals)
            {
                Stop();
            }
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            ToggleCuttingAnimation(true);
        }
        
        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();

            ToggleCuttingAnimation(false);

            if (IsDraggingOverAnimals)
            {
                Stop();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (leftTween != null)
            {
                // Kill without completing fires no OnComplete, so no further half-step is chained
                // onto a destroyed object.
                leftTween.Kill();
            }

            if (rightTween != null)
            {
                rightTween.Kill();
            }
        }

        /// <summary>
        /// animate is the brake on the ping-pong: OpenScissors refuses to run once it is false, so
        /// the loop ends after the next close. The half-step still running is killed first, so its
        /// completion does not start a second chain beside the new one.
        /// </summary>
        private void ToggleCuttingAnimation(bool enabled)
        {
            animate = enabled;

            if (leftTween != null)
            {
                leftTween.Kill();
            }

            if (rightTween != null)
            {
                rightTween.Kill();
            }

            // Turning off snaps the blades shut through CloseScissors.
            if (animate)
            {
                OpenScissors();
            }
            else
            {
                CloseScissors();
            }
        }

        private void OpenScissors()
        {
            if (!animate)
            {
                return;
            }

            // Each half-step takes 0.5 s, so a full open and close cycle is 1 s, with the blades
            // mirrored at -20 and 20 degrees on Z. Only the right tween carries the callback; both
            // share the duration, so they end together.
            leftTween = leftSide.DOLocalRotate(new Vector3(0, 0, leftRotation), 0.5f, RotateMode.Fast);
            rightTween = rightSide.DOLocalRotate(new Vector3(0, 0, rightRotation), 0.5f, RotateMode.Fast).OnComplete(CloseScissors);
        }

        private void CloseScissors()
        {
            leftTween = leftSide.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast);
            rightTween = rightSide.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(OpenScissors);
        }
        
        private void Play()
        {
            Debug.Log("startItem_Scissors");
            IsDraggingOverAnimals = true;
            soundID = ItemSoundManager.Instance.PlayCustomItemSound(itemUseSound, this.transform, true);
        }
        
        private void Stop()
        {
            Debug.Log("stopItem_Scissors");
            IsDraggingOverAnimals = false;
            ItemSoundManager.Instance.StopCustomItemSound(soundID);
        }
    }

    public class ShoppingMallHairSalonShaver : ItemHairCutter
    {
        [SerializeField] private Transform svg;
        [SerializeField] private EffectController effect;
        private Tween shakeTween;
        private bool isOn;
        private float dragStartT;
        /// <summary>
        /// Threshold in seconds separating a tap from a drag.
        /// </summary>
        private float tapTriggerTime = 0.2f;
        private const string soundName = "Item_ElectricClipper";
        private Animal parentAnimal;
        private int cachedSoundid = -1;

        private void OnDisable()
        {
            ToggleAnimation(false);
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            dragStartT = Time.time;
        }

        protected override void HandleOnDraggingSpecificActions()
        {
            if (!isOn)
            {
                // A drag starting at t=5.0 reaches 0.25 s at t=5.25, which is past 0.2, so the
                // shaver turns on while still held.
                if (Time.time - dragStartT > tapTriggerTime)
                {
                    ToggleAnimation(true);
                }
            }

            base.HandleOnDraggingSpecificActions();
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            // A release at t=5.15 gives 0.15, which is at most 0.2, so it counts as a tap and
            // flips the state; the dragging handler never turned it on in that time. A longer drag
            // always ends with the shaver off.
            if (Time.time - dragStartT <= tapTriggerTime)
            {
                ToggleAnimation(!isOn);
            }
            else
            {
                ToggleAnimation(false);
            }

            dragStartT = 0;
            base.HandleOnDragEndSpecificActions();
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            base.OnWrapEffectToggled(wrapped, fromSaveData);

            if (wrapped)
            {
                ToggleAnimation(false);
            }
        }

        private void ToggleAnimation(bool enabled)
        {
            // A wrapped shaver is forced off, so any request to turn it on does nothing.
            if (IsWrapped())
            {
                enabled = false;
            }

            // Returning when unchanged keeps the effect and sound from starting twice, or being
            // stopped without having started.
            if (isOn == enabled)
            {
                return;
            }

            isOn = enabled;

            // Outside play mode only the flag changes; no tween, effect or sound runs.
            if (Application.isPlaying)
            {
                if (shakeTween != null)
                {
                    shakeTween.Kill();
                }

                if (isOn)
                {
                    // One-second shake of strength 0.1 with vibrato 1000 and randomness 90,
                    // repeated endlessly as a yoyo until the next toggle kills it.
                    shakeTween = svg.DOShakePosition(1, 0.1f, 1000, 90, false).SetLoops(-1, LoopType.Yoyo);
                    effect.Play();
                    cachedSoundid = ItemSoundManager.Instance.PlayCustomItemSound(soundName, this.transform, true);
                }
                else
                {
                    effect.Stop();
                    ItemSoundManager.Instance.StopCustomItemSound(cachedSoundid);
                }
            }
        }

        protected override void HandleOnAttachedToAnimalHand(Animal animal)
        {
            base.HandleOnAttachedToAnimalHand(animal);
            parentAnimal = animal;
            // Removing the handlers before adding them keeps them from being registered twice if
            // the same animal picks the item up again.
            parentAnimal.OnAttachToDock -= StopPlaying;
            parentAnimal.OnDettachFromDock -= TryStartPlaying;
            parentAnimal.OnAnimalSleep -= StopPlaying;
            parentAnimal.OnAnimalWeekUp -= TryStartPlaying;
            parentAnimal.OnAttachToDock += StopPlaying;
            parentAnimal.OnDettachFromDock += TryStartPlaying;
            parentAnimal.OnAnimalSleep += StopPlaying;
            parentAnimal.OnAnimalWeekUp += TryStartPlaying;

            // Held but not docked starts the shaver; docked stops it.
            if (!IsDocked())
            {
                TryStartPlaying();
            }
            else
            {
                StopPlaying();
            }
        }

        protected override void HandleOnDetachedFromAnimalHand()
        {
            base.HandleOnDetachedFromAnimalHand();

            if (parentAnimal != null)
            {
                parentAnimal.OnAttachToDock -= StopPlaying;
                parentAnimal.OnDettachFromDock -= TryStartPlaying;
                parentAnimal.OnAnimalSleep -= StopPlaying;
                parentAnimal.OnAnimalWeekUp -= TryStartPlaying;
                parentAnimal = null;
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);

            // The shaver stays on only if it was on and the item is active; activation alone never
            // turns it on.
            ToggleAnimation(isOn && state == ObjectState.Active);
        }

        private void TryStartPlaying()
        {
            // Dock and wake events start it only while an animal still holds the item and it isn't
            // wrapped.
            if (parentAnimal == null || effectManager.IsWrapped)
            {
                return;
            }

            ToggleAnimation(true);
        }

        private void StopPlaying()
        {
            ToggleAnimation(false);
        }

        private bool IsDocked()
        {
            // Docked means the holding animal's parent is an AnimalDock.
            return (parentAnimal != null && parentAnimal.Parent is AnimalDock);
        }
    }

    public class ShoppingMallHairSpray : ItemHairColorChanger
    {
        [SerializeField] private Transform body;
        [SerializeField] private SVGRenderer spraySVG;
        [SerializeField] private EffectController effect;
        private Tween rotateTween;
        private const string soundName = "Item_HairStyle_Colors";

        private int soundID = -1;

        public override void Initialize()
        {
            base.Initialize();

            // The effect is stopped at start so nothing sprays until the first tilt completes.
            if (Application.isPlaying)
            {
                effect.Stop();
            }
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            // The spray tint is restored from the item's hair color value after base loading.
            spraySVG.color = AnimalPartsManager.GetHairColor(color);
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            if (IsWrapped())
            {
                SetEffect(false);
            }
            else
            {
                SetEffect(true);
            }
        }

        protected override void HandleOnDragEndSpecificActions()
        {
            base.HandleOnDragEndSpecificActions();
            
            SetEffect(false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            TryKillTween();
        }

        private void Rotate()
        {
            TryKillTween();
            // Tilts the body to 150 degrees over 0.5 s; the spray starts only on completion, so a
            // drag ending sooner kills the tween in RotateBack and never sprays.
            rotateTween = body.DOLocalRotate(new Vector3(0, 0, 150), 0.5f, RotateMode.Fast).OnComplete(OnRotated);
        }

        private void OnRotated()
        {
            effect.Play(spraySVG.color);
        }

        private void RotateBack()
        {
            TryKillTween();
            rotateTween = body.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast);
        }

        private void TryKillTween()
        {
            if (rotateTween != null)
            {
                rotateTween.Kill();
            }
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            base.OnWrapEffectToggled(wrapped, fromSaveData);

            // Wrapping or unwrapping always stops the spray.
            SetEffect(false);
        }

        private void SetEffect(bool state)
        {
            if (state)
            {
                Rotate();

                // Any earlier sound is stopped first, so one item plays at most one loop from
                // here.
                if (soundID != -1)
                {
                    ItemSoundManager.Instance.StopCustomItemSound(soundID);
                }

                soundID = ItemSoundManager.Instance.PlayCustomItemSound(soundName, this.transform, true);
            }
            else
            {
                RotateBack();
                effect.Stop();

                if (soundID != -1)
                {
                    ItemSoundManager.Instance.StopCustomItemSound(soundID);
                }
            }
        }
    }
}
