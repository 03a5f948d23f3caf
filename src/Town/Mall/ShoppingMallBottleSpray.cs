/*
 * A draggable spray bottle that, after the base drag-start handling, plays effect 0 whenever
 * dragging starts while the item is not wrapped.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using UnityEngine.Events;

namespace DRATEREX.Town.Mall
{
    public class ShoppingMallBottleSpray : ItemDraggable {
        [SerializeField]
        private EffectController effect;

        protected override void HandleOnDragStartSpecificActions() {
            base.HandleOnDragStartSpecificActions();
            if (!IsWrapped()) { effect.Play(0); }
        }
    }
}
