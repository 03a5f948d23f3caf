/*
 * Keeps pet poop that lands in this box for a fixed time and then destroys it. A shovel is not
 * attached here; it is handed to a separate slot area instead. When an item finishes positioning
 * and is poop, it gets an entry with a countdown of timerDestroy seconds. Update ticks every entry
 * each frame, then destroys the poop and drops the entry once its time runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class ActionAreaPoopBox : ActionAreaAttach
    {
        [SerializeField]
        private ActionArea poopShovelSlot;

        [SerializeField]
        private float timerDestroy = 3f;

        List<PoopCache> poopCached = new List<PoopCache>();

        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            // A shovel goes to poopShovelSlot with the same arguments, so that slot's result, not
            // this area's, is returned.
            if(item is ItemPetShopShovel) return poopShovelSlot.TriggerAction(item, useTween, desiredPosition);

            return base.TriggerAction(item, useTween, desiredPosition);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            ItemPetPoop poop = itemDraggable as ItemPetPoop;

            if(poop)
            {
                PoopCache c = new PoopCache();
                c.poopItem = poop;
                c.timeLeft = timerDestroy;
                poopCached.Add(c);
            }
        }

        private void PoopCleanLoop()
        {
            for(int i=0;i<poopCached.Count;i++)
            {
                poopCached[i].timeLeft -= Time.deltaTime;
                if(poopCached[i].timeLeft <= 0)
                {
                    //null check not redundant, because they might be gottne before time's up
                    if(poopCached[i].poopItem != null)
                    {
                        poopCached[i].poopItem.DestroyPoop();
                    }
                    // The post-decrement keeps i on the same index after removal, so the entry
                    // that shifts down into slot i is still checked this frame.
                    poopCached.RemoveAt(i--);
                }
            }
        }


        void Update()
        {
            PoopCleanLoop();
        }

        [System.Serializable]
        private class PoopCache
        {
            public ItemPetPoop poopItem;
            public float timeLeft;
        }
    }
}
