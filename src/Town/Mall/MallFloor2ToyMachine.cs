/*
 * Runs a claw crane. GrabToy picks the highest toy held in toysArea and builds a DOTween sequence
 * for it. The claw opens, moves over and down to the toy, takes it as a child, closes, lifts,
 * carries it to the hole, drops it into targetToyArea and returns. clawSequence doubles as a busy
 * flag: it is set when the sequence is built and cleared by the final tween. machineLight chases
 * from the start of the run until the drop, when it is left fully lit.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallFloor2ToyMachine : SaveableObjectStatic
    {
        [SerializeField] private ActionAreaAttach toysArea;
        [SerializeField] private Transform clawGroup;
        [SerializeField] private Transform claw;
        [SerializeField] private Transform leftClaw;
        [SerializeField] private Transform rightClaw;
        [SerializeField] private ActionAreaAttach targetToyArea;
        [SerializeField] private List<EffectController> effects;
        [SerializeField] private MallFloor2ToyMachineLight machineLight;

        private Sequence clawSequence;
        private SaveableObject targetToy;
        /// <summary>
        /// World positions captured in Initialize; each run returns the claw to this height and
        /// this x.
        /// </summary>
        private Vector3 defaultClawPosition;
        private Vector3 defaultClawGroupPosition;
        private List<IEnumerator> soundIEnumeratorList;

        private void OnDestroy()
        {
            // Cancels the listed sound invokes and kills a running sequence, so no tween callbacks
            // reach this object after it is destroyed.
            foreach (var element in soundIEnumeratorList)
            {
                InvokeHelper.CancelInvoke(element);
            }

            if (clawSequence != null)
            {
                clawSequence.Kill();
            }
        }


        public override void Initialize()
        {
            base.Initialize();

            defaultClawPosition = this.claw.position;
            defaultClawGroupPosition = this.clawGroup.position;
            // toysArea is made inactive here, while GrabToy still reads the toys it holds.
            toysArea.ToggleArea(ObjectState.InActive, true);

            soundIEnumeratorList = new List<IEnumerator>();
        }

        public void GrabToy()
        {
            if (clawSequence != null)
            {
                // Grab requests are ignored while a run is in progress.
                return;
            }

            if (toysArea.PossessedObjects.Count > 0)
            {
                this.targetToy = toysArea.PossessedObjects[0];

                // Keeps a running maximum on y. With toys at y 1, 3 and 2 the second is chosen; on
                // equal heights the earlier toy stays.
                for (int i = 0; i < toysArea.PossessedObjects.Count; i++)
                {
                    var position = toysArea.PossessedObjects[i].transform.position;
                    if (position.y > targetToy.transform.position.y)
                    {
                        this.targetToy = toysArea.PossessedObjects[i];
                    }
                }

                MoveClawToTargetToy();
            }
        }

        void MoveClawToTargetToy()
        {
            // Append starts a step after the previous one ends, and Join runs a step alongside the
            // one just appended. A run therefore lasts about 9 s: open 1, across 1, down 1, close
            // 1, up 1, to the hole 1, open 0.5, wait 0.5 plus back 1, close 1.
            clawSequence = DOTween.Sequence();

            //open claw
            clawSequence.Append(leftClaw.DORotate(new Vector3(0, 0, -30), 1).OnPlay(PlayOpenSound));
            clawSequence.Join(rightClaw.DORotate(new Vector3(0, 0, 30), 1));

            //move claw x,y
            clawSequence.Append(this.clawGroup.DOMoveX(targetToy.transform.position.x, 1).OnPlay(PlayMovingSound));
            // Target coordinates are read when the tweens are built, so the claw does not follow a
            // toy that moves during the run. Once the claw reaches the toy's height, the toy
            // becomes its child and rides along.
            clawSequence.Append(this.claw.DOMoveY(targetToy.transform.position.y, 1).OnPlay(PlayExtendSound).OnComplete(() =>
            {
                //catch toy
                targetToy.transform.parent = claw;
            }));

            //close claw and raise it
            clawSequence.Append(leftClaw.DORotate(new Vector3(0, 0, -15), 1).OnPlay(PlayCloseSound));
            // This close stops at ±15 degrees, which is the gripping pose; the full close to 0
            // comes only after the drop.
            clawSequence.Join(rightClaw.DORotate(new Vector3(0, 0, 15), 1));

            clawSequence.Append(this.claw.DOMoveY(defaultClawPosition.y, 1).OnPlay(PlayExtendSound));

            //move claw to hole
            clawSequence.Append(this.clawGroup.DOMoveX(targetToyArea.transform.position.x, 1).OnPlay(PlayMovingSound));

            //open claw
            clawSequence.Append(leftClaw.DORotate(new Vector3(0, 0, -30), 0.5f).OnPlay(PlayOpenSound));
            // The release callback sits on the right half's tween. Both halves take 0.5 s, so the
            // toy is let go once the claw is fully open.
            clawSequence.Join(rightClaw.DORotate(new Vector3(0, 0, 30), 0.5f).OnComplete(DetachAndAttachToyToReleaseArea));

            //move to default x distance
            clawSequence.Append(this.clawGroup.DOMoveX(defaultClawGroupPosition.x, 1).SetDelay(0.5f)
                                                .OnPlay(PlayMovingSound));

            //close claw
            clawSequence.Append(leftClaw.DORotate(new Vector3(0, 0, 0), 1).OnPlay(PlayCloseSound));
            // Clearing clawSequence here lets GrabToy start a new run only after the claw is back
            // home and closed.
            clawSequence.Join(rightClaw.DORotate(new Vector3(0, 0, 0), 1).OnComplete(() =>
            {
                clawSequence = null;
            }));

            machineLight.Play();
        }

        void DetachAndAttachToyToReleaseArea()
        {
            PlayEffects();
            PlayDropSound();

            // The toy leaves toysArea and is placed in targetToyArea at that area's own position;
            // Stop then turns every light on.
            toysArea.InterruptAction(targetToy as ItemDraggable);
            targetToyArea.TriggerAction(targetToy as ItemDraggable, true, targetToyArea.transform.position);

            targetToy = null;
            machineLight.Stop();
        }

        void PlayEffects()
        {
            foreach (var element in effects)
            {
                element.Play();
            }
        }

        void PlayOpenSound()
        {
            LocalSceneManager.Instance.SoundPlayer.Play("Item_Claw_Open", this.transform);
        }

        void PlayCloseSound()
        {
            LocalSceneManager.Instance.SoundPlayer.Play("Item_Claw_Close", this.transform);
        }

        void PlayMovingSound()
        {
            LocalSceneManager.Instance.SoundPlayer.Play("Item_Claw_Moving", this.transform);
        }

        void PlayExtendSound()
        {
            LocalSceneManager.Instance.SoundPlayer.Play("Item_Claw_Extend", this.transform);
        }

        void PlayDropSound()
        {
            LocalSceneManager.Instance.SoundPlayer.Play("Item_Drop", this.transform);
            LocalSceneManager.Instance.SoundPlayer.Play("Item_PrizeWin", this.transform);
        }
    }
}
