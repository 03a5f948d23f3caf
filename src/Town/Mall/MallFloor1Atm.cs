/*
 * ATM that hands out cash objects stored in its first owned area. Cash attached to that area is
 * set inactive, so it waits hidden. TryToDrawCash starts a draw from Standby and plays the error
 * animation when the area is empty. A draw plays the running animation, and when that animation
 * completes, CashOut moves the front cash from the start point to the end point and activates it.
 * isDrawingCash is reset, and the running animation hidden, when cash is detached from the area.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// This object draw the cash for the animals. The State Machine is long, but it's simple.
    /// </summary>
    public class MallFloor1Atm : SaveableObjectStatic
    {
        [SerializeField] private Transform moneyMoveStartPoint = null;
        [SerializeField] private Transform moneyMoveEndPoint = null;
        [SerializeField] private float moneyMoveDuration = 0.5f;
        [SerializeField] private StreetSVGAnimator atmRunning = null;
        /// <summary>
        /// Animation shown only while the empty-ATM error plays.
        /// </summary>
        [SerializeField] private StreetSVGAnimator atmEmpty = null;

        /// <summary>
        /// Assigned in Initialize from ownedAreas[0], so Initialize must run before TryToDrawCash.
        /// </summary>
        private ActionAreaAttach cashArea;
        private bool isDrawingCash;
        private Tweener tweenerMoney;

        private enum AtmState
        {
            Standby,
            DrawingCash,
            Empty
        }

        private void OnDestroy(){
            if (tweenerMoney != null)
                tweenerMoney.Kill();
        }

        public override void Initialize(){
            base.Initialize();
            cashArea = ownedAreas[0] as ActionAreaAttach;
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item){
            base.OnItemAttachedToOwnedArea(area, item);
            // Stored cash stays inactive until a draw delivers it.
            item.ToggleObject(ObjectState.InActive);
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item){
            base.OnItemDetachedFromOwnedArea(area, item);
            if (atmRunning != null) atmRunning.gameObject.SetActive(false);
            // Taking the cash away ends the draw and allows the next one.
            isDrawingCash = false;
        }

        public void TryToDrawCash(){
            switch (GetAtmState()){
                case AtmState.Standby:
                    DrawingCash();
                    break;
                case AtmState.DrawingCash:
                    break;
                case AtmState.Empty:
                    PlayEmptyAnimation();
                    break;
            }
        }

        /// <summary>
        /// An ongoing draw outranks an empty area, as in the ticket dispenser.
        /// </summary>
        private AtmState GetAtmState(){
            AtmState state = AtmState.Standby;

            if (isDrawingCash){
                state = AtmState.DrawingCash;
            }
            else if (cashArea.PossessedObjects.Count <= 0){
                state = AtmState.Empty;
            }

            return state;
        }

        private void DrawingCash(){
            isDrawingCash = true;

            LocalSceneManager.Instance.SoundPlayer.Play("ATM", transform);

            atmRunning.gameObject.SetActive(true);
            atmRunning.Restart();
            // The listener is added on every draw and removed inside CashOut, so it fires once per
            // draw and does not stack.
            atmRunning.OnComplete.AddListener(CashOut);
        }

        private void CashOut(StreetSVGAnimator svgAnimator){
            // Unsubscribing first keeps later uses of the running animation from calling CashOut
            // again.
            svgAnimator.OnComplete.RemoveListener(CashOut);

            // Standby guaranteed at least one cash object when the draw began, and this takes the
            // first.
            SaveableObject money = cashArea.PossessedObjects[0];
            money.transform.rotation = moneyMoveStartPoint.rotation;
            money.transform.position = moneyMoveStartPoint.position;
            tweenerMoney = money.transform.DOMove(moneyMoveEndPoint.position, moneyMoveDuration);
            tweenerMoney.OnComplete(OnCashOutComplete);
        }

        private void OnCashOutComplete(){
            // The area is checked again because the cash may have been removed during the 0.5 s
            // move.
            if (cashArea.PossessedObjects.Count > 0){
                cashArea.PossessedObjects[0].ToggleObject(ObjectState.Active);
            }
        }

        private void PlayEmptyAnimation(){
            // While the error animation plays, further presses neither restart it nor add a second
            // listener.
            if (!atmEmpty.isPlaying){
                LocalSceneManager.Instance.SoundPlayer.Play("ATMError", transform);
                atmEmpty.Restart();
                atmEmpty.gameObject.SetActive(true);
                atmEmpty.OnComplete.AddListener(OnEmptyAnimatorComplete);
            }
        }

        /// <summary>
        /// Removes its own listener and hides the error animation, so the next empty press starts
        /// clean.
        /// </summary>
        private void OnEmptyAnimatorComplete(StreetSVGAnimator svgAnimator){
            atmEmpty.OnComplete.RemoveListener(OnEmptyAnimatorComplete);
            atmEmpty.gameObject.SetActive(false);
        }
    }
}
