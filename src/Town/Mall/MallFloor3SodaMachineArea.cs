/*
 * A soda-machine slot that pours a fixed colour into a drinkable item placed in it. Placing an
 * item plays the pour particle and sound, then schedules a fill half a second later. Removing the
 * item stops all three. Items restored during scene load are filled immediately through
 * OnInitialized instead of through the delayed path.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class MallFloor3SodaMachineArea : ActionAreaAttachSlot
    {
        #region Properties & Variables

        [SerializeField]
        private EffectController flowOutParticle;

        [SerializeField]
        private Color fillColor;

        private bool isInit;
        private IEnumerator currentInvoke;
        /// <summary>
        /// Stays -1 until the first pour sound starts; OnActionInterrupted stops whichever id is
        /// stored.
        /// </summary>
        private int soundID = -1;

        #endregion

        #region Public Methods

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Unsubscribe then subscribe so repeated Initialize calls leave one handler.
                LocalSceneManager.Instance.OnSceneInitialized -= OnInitialized;
                LocalSceneManager.Instance.OnSceneInitialized += OnInitialized;
            }
        }

        #endregion

        #region Private Action

        private void OnInitialized()
        {
            LocalSceneManager.Instance.OnSceneInitialized -= OnInitialized;

            // An item restored into the slot during load is filled once the scene is ready, using
            // the extra false argument. The handler then unsubscribes itself.
            if (PossessedObjects.Count > 0)
            {
                (PossessedObjects[0] as ItemDrinkable).Fill(fillColor, false);
            }
            isInit = true;
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            flowOutParticle.Play(fillColor);
            // Before initialization, no delayed fill is scheduled; OnInitialized handles that item
            // instead.
            if (isInit)
            {
                currentInvoke = InvokeHelper.Invoke(FillItem, 0.5f);
            }

            soundID = LocalSceneManager.Instance.SoundPlayer.Play("Item_SodaMachine", transform);
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            flowOutParticle.Stop();
            // Removing the item before 0.5 s have passed cancels the fill.
            if (currentInvoke != null)
            {
                InvokeHelper.CancelInvoke(currentInvoke);
            }
            LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
        }

        private void FillItem()
        {
            // Checks the slot again, because the item may have left during the delay.
            if (PossessedObjects.Count > 0)
            {
                (PossessedObjects[0] as ItemDrinkable).Fill(fillColor);
            }
        }

        #endregion
    }
}
