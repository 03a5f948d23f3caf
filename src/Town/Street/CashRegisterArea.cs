/*
 * Cash register drawer that holds paid items and shows a running total. The drawer is this area's
 * parent transform. Scanners call AddItemPrice, which adds a per-item price for the item and
 * everything inside it, then shows the scan effects. Hovering listed items opens the drawer.
 * Dropping an item into it hides the item, refreshes the display and toggles the drawer. When the
 * closing tween finishes, OnMoneyBoxClosed clears the total and releases every item inside.
 */
using System.Collections.Generic;
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    /// <summary>
    /// This class receive messages from the scanners and hoovering to update the cash price.
    /// </summary>
    public class CashRegisterArea : ActionAreaAttach
    {
        [SerializeField] private Transform cashOpenPoint;
        [SerializeField] private Transform[] cashPositions;
        [SerializeField] private float duration = 0.5f;
        [SerializeField] private WeighingNumber weighingNumber = null;
        [SerializeField] private SoundPlayerHelper soundPlayerHelper = null;
        [SerializeField] private SimpleParticlePlayer scanParticlePlayer = null;
        [SerializeField] private SimpleParticlePlayer cloudParticlePlayer = null;
        /// <summary>
        /// Items whose ItemId opens the drawer when hovered.
        /// </summary>
        [SerializeField] private ItemDraggable[] itemsByHoovering;
        
        /// <summary>
        /// Remembers each item's price by UniqueDataID, so an item scanned again is charged the
        /// same amount.
        /// </summary>
        Dictionary<string, float> dicPrice;
        /// <summary>
        /// Capped at 9.99 in AddPrice so it fits the three-digit display.
        /// </summary>
        float totalPrice;
        private bool isOpen;
        Vector3 cashClosePosition;
        /// <summary>
        /// True only while the drawer is closing. Open refuses to run during that time.
        /// </summary>
        private bool isTweening;

        private Tweener openCloseTweener;

        /// <summary>
        /// Override. Kills the open/close tween.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (openCloseTweener != null)
                openCloseTweener.Kill();
        }

        /// <summary>
        /// Override. Initializes price dictionary and cached close position.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The parent's position at initialization is taken as the closed position, so the
            // drawer must start closed.
            cashClosePosition = transform.parent.position;
            dicPrice = new Dictionary<string, float>();
        }

        public override void OnItemHovering(ItemDraggable item)
        {
            base.OnItemHovering(item);
            if (CanItemTriggerHooverArea(item))
            {
                OpenByHoovering(item.ItemId);
            }
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus)
        {
            if (item.IsWrapped())
            {
                return false;
            }
            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }


        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            base.OnActionTriggered(itemDraggable);
            itemDraggable.ToggleObject(ObjectState.InActive);

            
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            itemDraggable.ToggleObject(ObjectState.InActive);
            
            // Clamps the total at zero before showing it.
            if(totalPrice < 0) totalPrice = 0;
            UpdatePrice();
            // A drop into a closed drawer opens it. A drop into an open drawer closes it, which
            // later releases the items.
            Toggle();
        }

        /// <summary>
        /// Adds the price, plays the scan particles and sound, and schedules UpdatePrice after 0.3.
        /// useTween is not read.
        /// </summary>
        public void AddItemPrice(ItemDraggable item, bool useTween = false)
        {
            AddPrice(item);
            scanParticlePlayer.Play();
            LocalSceneManager.Instance.SoundPlayer.Play("General_Scanner",transform);
            this.Invoke(UpdatePrice, 0.3f);
        }

        /// <summary>
        /// Recursion first adds every item held in the item's saveable areas, then the item itself.
        /// For example, a container with two items inside adds three prices.
        /// </summary>
        private void AddPrice(ItemDraggable item)
        {
            foreach (var possessor in item.GetSaveableAreas())
            {
                foreach (var element in possessor.PossessedObjects)
                {
                    if (element is ItemDraggable)
                        AddPrice(element as ItemDraggable);
                }
            }
            
            // A fresh random price between 0.5 and 1 is drawn each time, but a cached price
            // replaces it.
            float price = Random.Range(0.5f, 1f);
            
            if (dicPrice.ContainsKey(item.UniqueDataID))
                price = dicPrice[item.UniqueDataID];
            else
                dicPrice[item.UniqueDataID] = price;

            totalPrice += price;
            // For example, a total of 9.6 plus 0.8 gives 10.4, which is clamped to 9.99.
            if (totalPrice >= 10)
                totalPrice = 9.99f;
        }

        public void OpenByHoovering(int itemID)
        {
            // Only a closed drawer reacts. The first matching item opens it and the search stops.
            if (!isOpen)
            {
                foreach (var item in itemsByHoovering)
                {
                    if (item.ItemId == itemID)
                    {
                        Open();
                        break;
                    }
                }
            }
        }

        public void Toggle()
        {
            if (isOpen)
                Close();
            else
                Open();
        }
        private void Open()
        {
            // Ignored while the drawer is closing, so the close tween can finish and release the
            // items.
            if(isTweening) return;
            
            isOpen = true;
            // Killing any running tween on the parent keeps an earlier open or close move from
            // fighting the new one.
            transform.parent.DOKill();
            openCloseTweener = transform.parent.DOMove(cashOpenPoint.position, duration);
            LocalSceneManager.Instance.SoundPlayer.Play("General_CashRegister_Open");
        }
        private void Close()
        {
            isOpen = false;
            isTweening = true;
            transform.parent.DOKill();
            openCloseTweener = transform.parent.DOMove(cashClosePosition, duration)
                .OnComplete(OnMoneyBoxClosed);
            LocalSceneManager.Instance.SoundPlayer.Play("General_CashRegister_Close");
        }

        private void UpdatePrice()
        {
            // Shown in hundredths, padded to three digits. For example, 4.25 becomes 425 and is
            // shown as "425", and 0.5 becomes 50 and is shown as "050".
            int intTotalPrice = (int)(totalPrice * 100);
            weighingNumber.UpdateWithNumber(intTotalPrice.ToString("000"));
        } 
        private void OnMoneyBoxClosed()
        {
            isTweening = false;

            // The total is reset only when something was actually paid for.
            if (possessedObjects.Count > 0)
            {
                totalPrice = 0;
                UpdatePrice();
                cloudParticlePlayer.Play();
            }

            // Each item is reactivated, then its game object is disabled, it is detached and it is
            // reported to the scene manager as an orphan.
            foreach (var itemSaveable in PossessedObjects)
            {
                ItemDraggable element = itemSaveable as ItemDraggable;
                element.ToggleObject(ObjectState.Active);
                element.gameObject.SetActive(false);
                InterruptAction(element);
                LocalSceneManager.Instance.NotifyOrphanItem(element, false);
            }
        }
    }
}
