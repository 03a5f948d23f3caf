/*
 * Dispenses ticket objects held in poolArea. TryToDrawTicket works out a state in which an ongoing
 * draw takes precedence over an empty pool, and only Standby starts a draw. A draw sets
 * isDrawingTicket, plays the print sound, places the first pooled object at the start point,
 * tweens it to the end point and then activates it. The flag is cleared only when an item is
 * detached from an owned area, so only one ticket is out at a time until it is taken.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// This object draw tickets for the animals. The State Machine is long, but it's simple.
    /// </summary>
    public class CinemaTicketDispenser : SaveableObjectStatic
    {
        /// <summary>
        /// Seconds the ticket takes to slide from the start point to the end point.
        /// </summary>
        [SerializeField] private float moneyMoveDuration = 0.5f;
        [Header("Dispenser Stuff")]
        [SerializeField] private Transform moneyMoveStartPoint;
        [SerializeField] private Transform moneyMoveEndPoint;
        [SerializeField] private ActionAreaAttach poolArea;
        [SerializeField] private StreetSVGAnimator buttonAnimation;

        private bool isDrawingTicket;
        private Tweener tweenerMoney;
        
        private enum DispenserState
        {
            Standby,
            DrawingTicket,
            Empty
        }

        /// <summary>
        /// The DrawingTicket and Empty cases do nothing, so presses during a draw or on an empty
        /// pool are ignored.
        /// </summary>
        public void TryToDrawTicket()
        {
            switch (GetTicketBootState())
            {
                case DispenserState.Standby:
                    DrawingTicket();
                    break;
                case DispenserState.DrawingTicket:
                    break;
                case DispenserState.Empty:
                    break;
            }
        }

        /// <summary>
        /// The draw flag is checked before the pool. With a draw running and the pool empty, the
        /// result is DrawingTicket.
        /// </summary>
        private DispenserState GetTicketBootState()
        {
            DispenserState state = DispenserState.Standby;

            if (isDrawingTicket)
            {
                state = DispenserState.DrawingTicket;
            }
            else if (poolArea.PossessedObjects.Count <= 0)
            {
                state = DispenserState.Empty;
            }


            return state;
        }

        private void DrawingTicket()
        {
            isDrawingTicket = true;
            LocalSceneManager.Instance.SoundPlayer.Play("Theater_TicketPrint",transform);
            CashOut();
        }
        private void CashOut()
        {
            // The pool is not empty here, because this path is only reached from Standby, which
            // required at least one pooled object.
            SaveableObject money = poolArea.PossessedObjects[0];
            money.transform.rotation = moneyMoveStartPoint.rotation;
            money.transform.position = moneyMoveStartPoint.position;
            tweenerMoney = money.transform.DOMove(moneyMoveEndPoint.position, moneyMoveDuration);
            tweenerMoney.OnComplete(OnTicketOutComplete);

            // Flipping the direction on each ticket makes the button move in and out.
            buttonAnimation.direction = !buttonAnimation.direction;
            buttonAnimation.Play();
        }
        private void OnTicketOutComplete()
        {
            // Activates the front pooled object, the one CashOut moved, so it becomes usable at
            // the end point.
            poolArea.PossessedObjects[0].ToggleObject(ObjectState.Active);
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);
            // Taking the ticket out re-enables drawing.
            isDrawingTicket = false;
        }


        private void OnDestroy()
        {
            // Stops the tween so its completion callback cannot run after the dispenser is
            // destroyed.
            if (tweenerMoney != null)
                tweenerMoney.Kill();
        }

    }
}
