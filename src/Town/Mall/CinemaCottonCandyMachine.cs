/*
 * Runs a cotton candy machine that a button toggles on and off. Turning on activates the candy
 * area and its collider, starts both animators and starts the machine sound; turning off reverses
 * all of this. While an item with one of two clip ids hovers in that area, an empty clip takes the
 * first cotton from the pool with its visual at zero scale. A clip already holding cotton grows
 * that visual on each hover call until it reaches full size.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DPCommon;
using DRATEREX.Town.Street;

namespace DRATEREX.Town.Mall
{
	public class CinemaCottonCandyMachine : SaveableObjectStatic 
	{
		[SerializeField]
		private DPRaycastReceiver button;
		[SerializeField]
		private StreetSVGAnimator animator;
		[SerializeField]
		private StreetSVGAnimator animatorRotor;
		[SerializeField]
		private ActionAreaAttach createCandyArea;
		[SerializeField]
		private Collider2D candyAreaCollider;
		[SerializeField]
		private DRATEREX.Town.Street.StreeToggleParticle particle;
		[SerializeField]
		private ActionAreaAttach cottonPool;//cotton resources are inside this pool

        /// <summary>
        /// Starts false and flips on every touch, so the TurnOff in Initialize leaves the machine
        /// matching it.
        /// </summary>
        private bool on;
        /// <summary>
        /// Id of the playing machine sound, or null when none, so the sound is never started twice
        /// or stopped twice.
        /// </summary>
        private int? soundId;
        private string machineSound = "Theater_CottonCandyMachine";

        public override void Initialize()
        {
            base.Initialize();
            button.OnTouch += HandleOnTouch;

            TurnOff();
        }

        /// <summary>
        /// Handles the on touch.
        /// </summary>
        /// <param name="touch">Touch.</param>
        public void HandleOnTouch(DPCommon.DPRaycastHit touch)
        {
            ToggleMachine();
        }

        /// <summary>
        /// Toggles the machine.
        /// </summary>
        private void ToggleMachine()
        {
            on = !on;
            particle.Toggle();

            if (on)
            {
                TurnOn();
            }
            else
            {
                TurnOff();
            }
        }

        private void TurnOn()
        {
            createCandyArea.ToggleArea(ObjectState.Active, true);
            candyAreaCollider.enabled = true;
            animator.Play();
            animatorRotor.Play();

            if (!soundId.HasValue)
            {
                soundId = LocalSceneManager.Instance.SoundPlayer.Play(machineSound, transform);
            }
        }

        private void TurnOff()
        {
            createCandyArea.ToggleArea(ObjectState.InActive, true);
            candyAreaCollider.enabled = false;
            animator.Stop();
            animatorRotor.Stop();

            if (soundId.HasValue)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundId.Value);
                soundId = null;
            }
        }

        /// <summary>
        /// Raises the item hovering in owned area event.
        /// </summary>
        /// <param name="area">Area.</param>
        /// <param name="item">Item.</param>
        protected override void OnItemHoveringInOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			if(area == createCandyArea)
			{
				//if clip, make candy and status
				if(item.ItemId == 20604 || item.ItemId == 20605)
				{
					ActionAreaAttachSlot clip = item.gameObject.GetComponentInChildren<ActionAreaAttachSlot>();
					//if no candy on clip, spawn one and set status
					if(!clip.IsSlotTaken())
					{
						print("possesed count: " + cottonPool.PossessedObjects.Count);
						if(cottonPool.PossessedObjects.Count>0)
						{
                            if (item.IsWrapped())
                            {
                                return;
                            }
                            
                            // The cotton is released from the pool before the clip takes it, so
                            // only one area holds it; the cast expects pool entries to be
                            // ItemDraggable.
                            ItemDraggable cotton = (ItemDraggable)cottonPool.PossessedObjects[0];
							cottonPool.InterruptAction(cotton);

							clip.TriggerAction(cotton);
							// Zero scale, centred on the clip, so later hovers grow the cotton
							// from nothing.
							cotton.transform.GetChild(0).localScale = Vector3.zero;
							cotton.transform.localPosition = Vector3.zero;
						}
					}
					//else lerp scale
					else
					{
						// Clip already taken, so the cotton it holds is grown instead.
						ItemDraggable cotton = (ItemDraggable)clip.PossessedObjects[0];
						// Each axis rises by 1 per second of hovering until it reaches one, then
						// the scale is set to exactly one.
						if(cotton.transform.GetChild(0).localScale.x < 1)
						{
							// Only x is tested, so the last step can overshoot: at 0.98 with
							// deltaTime 0.03 the scale becomes 1.01, and the next hover snaps it
							// to 1.
							cotton.transform.GetChild(0).localScale += Vector3.one * Time.deltaTime;
						}
						else
						{
							cotton.transform.GetChild(0).localScale = Vector3.one;
						}
					}
				}
			}

			// Base handling runs for every area and item, after the candy logic.
			base.OnItemHoveringInOwnedArea(area, item);
		}
	}
}
