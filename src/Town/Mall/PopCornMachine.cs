/*
 * Runs a popcorn machine from lever and door input. Starting it with popcorn in the pool plays the
 * lever forward and starts a coroutine that, every 0.5 seconds, moves one item from PopCornPool
 * into popcornContainer at a random spot around dropArea. After four items, or when no item can be
 * moved, the coroutine shuts the machine down, which stops the coroutine, particles and sounds. A
 * background transform moves between popCornPositions to show how much is left. LeverBusy and
 * doorBusy are cleared by delayed Invokes, and the door cannot move while the coroutine runs.
 */
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Mall {
    public class PopCornMachine : MonoBehaviour {
        [Header("Lever")]
        [SerializeField]
        private StreetSVGAnimator leverAnimation;

        [SerializeField]
        private StreetSVGAnimator leverFailAnimation;

        [Header("Door")]
        [SerializeField]
        private StreetSVGAnimator doorAnimation;

        [SerializeField]
        private Collider2D openCollider;

        [SerializeField]
        private Collider2D closedCollider;

        [Header("Other")]
        [SerializeField]
        private Collider2D dropArea;

        [SerializeField]
        private ActionAreaAttach popcornContainer;

        [SerializeField]
        private ActionAreaAttach PopCornPool;

        [SerializeField]
        private Transform popCornBG;

        [SerializeField]
        private Vector3[] popCornPositions;

        [SerializeField]
        private SimpleParticlePlayer popcornParticle;

        private bool isRunning;
        private bool doorState;
        private bool LeverBusy;
        private bool doorBusy;

        private Coroutine SpawnPopcornCoroutine;

        private int popCornPerCyle = 4;

        private List<GameObject> activePrefab = new List<GameObject>();

        private string machineSound = "Theater_PopcornMachine";
        private string popSound = "Theater_PopcornPop";

        private void ToggleMachine(bool _isRunning) {
            isRunning = _isRunning;

            if (isRunning) {
                // With an empty pool the lever plays its fail animation and the running flag is
                // cleared again, so the next lever pull tries to start once more.
                if (PopCornPool.PossessedObjects.Count > 0) {
                    PlayLeverAnimation(true);
                    SpawnPopcornCoroutine = StartCoroutine(SpawnPopCornCycles());
                }
                else {
                    PlayLeverFailAnimation();
                    isRunning = false;
                }
            }
            else {
                SetParticleState(false);
                // Reached only while running, after a start that set the coroutine; clearing the
                // handle lets ToggleDoor work again.
                StopCoroutine(SpawnPopcornCoroutine);
                SpawnPopcornCoroutine = null;
                LocalSceneManager.Instance.SoundPlayer.Stop(machineSound, -1);
                LocalSceneManager.Instance.SoundPlayer.Stop(popSound, -1);
                PlayLeverAnimation(false);
            }
        }
        public int positionIndex = 3;

        /// <summary>
        /// Clamps to 0..3, so popCornPositions needs at least four entries. With an empty pool the
        /// call does nothing and positionIndex is kept.
        /// </summary>
        private void SetPopCornBGPosition(int index) {
            if (PopCornPool.PossessedObjects.Count < 1) {
                return;
            }
            positionIndex = Mathf.Clamp(index, 0, 3);
            popCornBG.localPosition = popCornPositions[positionIndex];
        }

        public void OnPickupAPopCorn() {
            SetPopCornBGPosition(positionIndex + 1);
        }

        private IEnumerator SpawnPopCornCycles() {
            int currentProduction = 0;
            if (PopCornPool.PossessedObjects.Count > 0) {
                SetParticleState(true);
                LocalSceneManager.Instance.SoundPlayer.Play(machineSound);
                LocalSceneManager.Instance.SoundPlayer.Play(popSound);
            }
            while (true) {
                yield return new WaitForSeconds(0.5f);
                if (currentProduction < popCornPerCyle && PopCornPool.PossessedObjects.Count > 0) {
                    // Takes the first pooled item, detaches it from the pool and attaches it to
                    // the container at a random position.
                    var popcorn = (ItemDraggable)PopCornPool.PossessedObjects[0];
                    activePrefab.Add(popcorn.gameObject);
                    PopCornPool.InterruptAction(popcorn);
                    popcornContainer.TriggerAction(popcorn, false, GeneratePopCornV2Position());
                    SetPopCornBGPosition(positionIndex - 1);
                    currentProduction++;
                    if (currentProduction >= popCornPerCyle) {
                        currentProduction = 0;
                        TryToCloseMachine();
                    }
                }
                else {
                    TryToCloseMachine();
                }
                SetPopCornBGPosition(positionIndex);
                positionIndex = Mathf.Clamp(positionIndex - 1, 0, 4);
            }
        }

        /// <summary>
        /// LeverBusy blocks pulls for 0.5 seconds. Invoke calls DelayLeverReset by name, so that
        /// method name must stay as written.
        /// </summary>
        public void toggleLever() {
            if (LeverBusy) {
                return;
            }
            LeverBusy = true;
            ToggleMachine(!isRunning);
            Invoke("DelayLeverReset", 0.5f);
        }

        private void TryToCloseMachine() {
            if (isRunning) {
                ToggleMachine(false);
            }
        }

        /// <summary>
        /// Restart runs Stop after direction is set, so forward playback starts from 0 and reverse
        /// playback from the animation's end.
        /// </summary>
        private void PlayLeverAnimation(bool isOn) {
            leverAnimation.gameObject.SetActive(true);
            leverFailAnimation.gameObject.SetActive(false);
            leverAnimation.direction = isOn;
            leverAnimation.Restart();
        }

        private void PlayLeverFailAnimation() {
            leverAnimation.gameObject.SetActive(false);
            leverFailAnimation.gameObject.SetActive(true);
            leverFailAnimation.Restart();
        }

        private void DelayLeverReset() {
            LeverBusy = false;
        }

        public void InvertLeverDirection() {
            leverAnimation.direction = !leverAnimation.direction;
        }

        public void InvertFailLeverDirection() {
            leverFailAnimation.direction = !leverFailAnimation.direction;
        }

        public void ToggleDoor() {
            // The door stays as it is while popcorn is being made, and for one second after each
            // move.
            if (doorBusy || SpawnPopcornCoroutine != null) {
                return;
            }
            doorBusy = true;
            doorState = !doorState;
            openCollider.enabled = !doorState;
            closedCollider.enabled = doorState;
            // Play resumes from the animator's current progress and direction; here only
            // InvertDoorDirection changes that direction.
            doorAnimation.Play();
            Invoke("DelayDoorReset", 1f);
        }

        private void DelayDoorReset() {
            doorBusy = false;
        }

        public void InvertDoorDirection() {
            doorAnimation.direction = !doorAnimation.direction;
        }

        private void SetParticleState(bool state) {
            // An unassigned particle player is skipped, so the machine still works without one.
            if (!popcornParticle) {
                return;
            }
            if (state) {
                popcornParticle.Play();
            } else {
                popcornParticle.Stop();
            }
        }

        private Vector3 GeneratePopCornV2Position() {
            Vector2 rectBottomLeft = dropArea.bounds.min;
            Vector2 rectUpperRight = dropArea.bounds.max;
            // A random point in dropArea's world bounds, widened by 1 on each side in x and by 0.1
            // in y; z comes out as 0.
            return new Vector2(Random.Range(rectBottomLeft.x -1, rectUpperRight.x +1), Random.Range(rectBottomLeft.y-0.1f, rectUpperRight.y + 0.1f));
        }
    }
}
