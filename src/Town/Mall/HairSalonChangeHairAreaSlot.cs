/*
 * Drives a hair-salon machine slot. A button cycles a previewed hairstyle, and tapping the machine
 * either restyles the animal in the slot or plays a failure shake. Initialize picks a random
 * starting style and shows it on two SVG renderers. OnTapchangeHairModule runs HeadPieceSequence
 * when the first possessed object is exactly an Animal and FailedSequence otherwise. Both
 * sequences set machineIsBusy, so machine taps are ignored until the sequence ends. Tweens are
 * collected in chairTweens so that a new tap or destruction can kill them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using DG.Tweening;
using SVGImporter;

namespace DRATEREX.Town.Mall
{
    public class HairSalonChangeHairAreaSlot : ActionAreaAttachSlot
    {
        [SerializeField]
        private SVGAsset ButtonNormal;

        [SerializeField]
        private SVGAsset ButtonPressed;

        [SerializeField]
        private SVGRenderer ButtonSvg;

        [SerializeField]
        private Transform headMachineRoot;

        [SerializeField]
        private Transform chairRoot;

        /// <summary>
        /// True for the whole of either sequence. While it is set, machine taps do nothing and the
        /// button flashes without changing the preview.
        /// </summary>
        private bool machineIsBusy = false;

        [SerializeField]
        private SVGRenderer currentStyleDisplayFront;

        [SerializeField]
        private SVGRenderer currentStyleDisplayBack;

        [SerializeField]
        private SimpleParticlePlayer SteamParticles;

        [SerializeField]
        private SimpleParticlePlayer LightParticles;

        [SerializeField]
        private SimpleParticlePlayer FailParticles;

        [SerializeField]
        private Collider2D blockingCollider;

        [SerializeField]
        private Collider2D originalCollider;

        [SerializeField]
        private float sucessAnimLength = 3.5f;

        private int currentHairStyle = 0;
        /// <summary>
        /// Count of AnimalHairType names, filled in Initialize. OnTapButton wraps when the next
        /// index would equal it.
        /// </summary>
        private int hairTypeAmount = 0;

        private List<Tweener> chairTweens = new List<Tweener>();

        /// <summary>
        /// Local Y targets for the head piece. It drops to the lowered value when a success
        /// sequence starts and returns to the raised value near its end.
        /// </summary>
        private const float headMachineRaisedY = 9.2f;
        private const float headMachineLoweredY = 7.66f;

        private const string HairMachineOn = "Item_HairMachine_On";
        private const string HairMachineOff = "Item_HairMachine_Off";
        private const string HairMachineBreak = "Item_HairMachine_Break";
        private const string HairMachineTimerDone = "Item_HairMachine_Timer_Done";
        private const string HairMachineNew = "General_Light_On";

        /// <summary>
        /// Set only in play mode by Initialize; OnTapButton does nothing until it is set.
        /// </summary>
        private bool initialized = false;

        public override void Initialize()
        {
            base.Initialize();

            // In edit mode only the base setup runs, leaving the colliders, preview and style
            // count untouched.
            if (Application.isPlaying)
            {
                hairTypeAmount = System.Enum.GetNames(typeof(AnimalHairType)).Length;

                blockingCollider.enabled = false;
                originalCollider.enabled = true;

                initialized = true;

                //first display should be StraightBob, but if it accidentally become Bald, reroll
                currentHairStyle = Random.Range((int)AnimalHairType.Bald, hairTypeAmount);
                // Integer Random.Range excludes its upper bound, so the roll is 1..count-1. A roll
                // of 1 (Bald) is bumped to 2, so the first preview is never Bald or Default.
                if (currentHairStyle == (int)AnimalHairType.Bald)
                {
                    currentHairStyle = (int)AnimalHairType.HairStyle1;
                }
                SetPreviewHair(currentHairStyle);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Running sequences are stopped before the tweens they created are killed.
            StopAllCoroutines();
            KillAllTweens();
        }

        public void OnTapchangeHairModule()
        {
            if (machineIsBusy) return;
            // Tweens from an earlier sequence are killed first, so the head piece and chair don't
            // get competing tweens.
            KillAllTweens();

            // The GetType equality means only an exact Animal counts; a subclass of Animal gets
            // the failure sequence.
            if (PossessedObjects.Count > 0 && PossessedObjects[0].GetType() == typeof(Animal))
            {
                StartCoroutine(HeadPieceSequence());
            }
            else
            {
                StartCoroutine(FailedSequence());
            }
        }

        private IEnumerator FailedSequence()
        {
            machineIsBusy = true;

            FailParticles.Play();

            // Scales are reset to one before punching, so a punch cut short by KillAllTweens
            // doesn't leave the chair or head piece resized.
            headMachineRoot.localScale = Vector3.one;
            chairRoot.localScale = Vector3.one;

            LocalSceneManager.Instance.SoundPlayer.Play(HairMachineBreak);

            chairTweens.Add(headMachineRoot.DOShakePosition(1.5f, 0.6f, 15, 90, false));
            // The whole failure sequence takes about 1.45 s (0.75 + 0.35 + 0.35) while the shake
            // lasts 1.5 s, so the machine frees up just before the shake ends.
            yield return new WaitForSeconds(0.75f);

            chairTweens.Add(chairRoot.DOPunchScale(Vector3.one * 0.2f, 0.25f, 0, 1f));
            yield return new WaitForSeconds(0.35f);
            chairTweens.Add(chairRoot.DOPunchScale(Vector3.one * 0.2f, 0.25f, 0, 1f));
            yield return new WaitForSeconds(0.35f);

            FailParticles.Stop();
            machineIsBusy = false;
        }

        private IEnumerator HeadPieceSequence()
        {
            machineIsBusy = true;
            // The blocking collider stands in for the normal one for the whole sequence, and the
            // two are swapped back at its end.
            blockingCollider.enabled = true;
            originalCollider.enabled = false;

            SteamParticles.Play();
            LightParticles.Play();
            LocalSceneManager.Instance.SoundPlayer.Play(HairMachineOn);

            // With the default of 3.5 s, the head piece lowers over about 0.58 s. The waits that
            // follow add 3.5, 0.5, 1.17 and 1.17 s, so the machine stays busy for roughly 6.33 s.
            chairTweens.Add(headMachineRoot.DOLocalMoveY(headMachineLoweredY, sucessAnimLength / 6f));
            yield return new WaitForSeconds(sucessAnimLength);

            // The hair changes while the head piece is still lowered, before the timer sound plays
            // and before the head piece rises.
            TryChangeHair();
            yield return new WaitForSeconds(sucessAnimLength / 7f);
            LocalSceneManager.Instance.SoundPlayer.Play(HairMachineTimerDone, transform);
            yield return new WaitForSeconds(sucessAnimLength / 3f);

            chairTweens.Add(headMachineRoot.DOLocalMoveY(headMachineRaisedY, 0.3f));

            SteamParticles.Stop();
            LightParticles.Stop();
            LocalSceneManager.Instance.SoundPlayer.Play(HairMachineOff);
            yield return new WaitForSeconds(sucessAnimLength / 3f);

            machineIsBusy = false;
            blockingCollider.enabled = false;
            originalCollider.enabled = true;
        }

        public void OnTapButton()
        {
            if (Application.isPlaying && initialized)
            {
                if (!machineIsBusy)
                {
                    // Steps to the next style. When the next index would equal hairTypeAmount, it
                    // wraps to Bald, which the check below turns into HairStyle1. With five names,
                    // for example, index 4 becomes Bald and then HairStyle1.
                    currentHairStyle = (currentHairStyle + 1 == hairTypeAmount) ? (int)AnimalHairType.Bald : currentHairStyle + 1;
                    if (currentHairStyle == (int)AnimalHairType.Bald)
                    {
                        currentHairStyle = (int)AnimalHairType.HairStyle1;
                    }
                    SetPreviewHair(currentHairStyle);
                    LocalSceneManager.Instance.SoundPlayer.Play(HairMachineNew, transform);
                }

                // The button press graphic plays even while the machine is busy.
                StartCoroutine(ButtonSequence());
            }
        }

        private IEnumerator ButtonSequence()
        {
            ButtonSvg.vectorGraphics = ButtonPressed;

            yield return new WaitForSeconds(0.35f);

            ButtonSvg.vectorGraphics = ButtonNormal;
        }

        private void SetPreviewHair(int hairId)
        {
            // If a style has no hair data, the preview is left as it was.
            var hairData = AnimalPartsManager.Instance.GetHairData((AnimalHairType)hairId);

            if (hairData != null)
            {
                // Both halves of the preview use the style's default color.
                currentStyleDisplayBack.color = AnimalPartsManager.Instance.GetHairColorData(hairData.DefaultColor);
                currentStyleDisplayFront.color = AnimalPartsManager.Instance.GetHairColorData(hairData.DefaultColor);

                currentStyleDisplayBack.vectorGraphics = hairData.BackHairSVG;
                currentStyleDisplayFront.vectorGraphics = hairData.FrontHairSVG;
            }
        }

        private void KillAllTweens()
        {
            foreach (var tween in chairTweens)
            {
                if (tween != null)
                {
                    tween.Kill();
                }
            }
        }

        public void TryChangeHair()
        {
            // Does nothing when the slot is empty or holds a non-Animal. Unlike the exact type
            // check in OnTapchangeHairModule, the cast here also accepts Animal subclasses.
            if (possessedObjects.Count <= 0) return;
            Animal animal = possessedObjects[0] as Animal;
            if (animal != null)
            {
                var hairColor = animal.AnimalVisual.GetHairColor();
                //only change hair if animal has no hair
                if (hairColor == AnimalHairColorType.Default)
                {
                    //get the type..
                    AnimalHairType type = animal.AnimalVisual.GetHairType() != AnimalHairType.Default
                        ? animal.AnimalVisual.GetHairType()
                        : AnimalPartsManager.GetSVG(animal.AnimalVisual.GetAnimalType()).DefaultHairType;

                    //fail-safe for if type is bald
                    if (type == AnimalHairType.Bald)
                    {
                        type = (AnimalHairType)currentHairStyle;
                    }

                    //..to get the default hair color for that animal
                    var hairData = AnimalPartsManager.Instance.GetHairData(type);

                    // The color comes from the animal's own style, or its species default, not
                    // from the previewed style unless that one was Bald. The style itself is then
                    // replaced below.
                    animal.AnimalVisual.SetHairColor(hairData.DefaultColor);
                }
                // The previewed style is applied whether or not the color was changed.
                animal.AnimalVisual.SetHairType((AnimalHairType)currentHairStyle);
            }
        }
    }
}
