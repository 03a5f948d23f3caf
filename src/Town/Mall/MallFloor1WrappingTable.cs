/*
 * A gift-wrapping table that wraps any item placed in its wrapping slot with the current paper
 * type. The item then jumps to a random spot on the table area and is handed to that area.
 * Initialize expects the table area to be the first owned area and the wrapping slot the second.
 * ChangePaperColor switches the paper type and redraws the table's paper SVG from
 * WrappingPaperManager.
 */
using UnityEngine;
using DG.Tweening;
using DPCommon;

namespace DRATEREX.Town.Mall
{
    public class MallFloor1WrappingTable : Core.SaveableObjectStatic
    {
        [SerializeField]
        private SVGImporter.SVGRenderer paperSVG;

        [SerializeField]
        private Core.EffectController wrapEffect;

        private Core.ActionAreaAttach tableArea;
        private Core.ActionAreaAttachSlot wrappingArea;
        private Sequence itemSequence;

        /// <summary>
        /// Paper used until ChangePaperColor selects another.
        /// </summary>
        private Core.WrapEffectType paperType = Core.WrapEffectType.ShoppingMallGiftBlue;

        void OnDestroy ()
        {
            if (itemSequence != null)
            {
                itemSequence.Kill ();
            }
        }

        public override void Initialize ()
        {
            base.Initialize ();
            tableArea = ownedAreas [0] as Core.ActionAreaAttach;
            wrappingArea = ownedAreas [1] as Core.ActionAreaAttachSlot;
            UpdateVisual ();
        }

        protected override void OnItemInPositionInOwnedArea (Core.ActionAreaAttach area, Core.ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea (area, item);

            if (area == wrappingArea)
            {
                WrapItem (item);
                MoveItem (item);
            }
        }

        void WrapItem (Core.ItemDraggable item)
        {
            if (wrapEffect)
            {
                wrapEffect.Play ();
            }
            item.EffectManager.WrapItem (paperType, true);
            Core.LocalSceneManager.Instance.SoundPlayer.Play("Item_Gift_Wrap_Wrapping");
            Core.ItemSoundManager.Instance.PlayGeneralWrapping (transform);
        }

        void MoveItem (Core.ItemDraggable item)
        {
            // The jump lasts 0.5 s with a power of 0.6, and the item is handed over only after it
            // lands.
            itemSequence = item.transform.DOJump (GetRandomTweenDestination (), 0.6f, 0, 0.5f).OnComplete (() => MoveItemFinished (item));
        }

        Vector3 GetRandomTweenDestination ()
        {
            // The bounds are reduced to 2D, so z is dropped and the target always lies at z 0.
            Vector2 tableAreaMin = tableArea.AreaCollider.bounds.min;
            Vector2 tableAreaMax = tableArea.AreaCollider.bounds.max;
            return new Vector3 (Random.Range (tableAreaMin.x, tableAreaMax.x), Random.Range (tableAreaMin.y, tableAreaMax.y), 0);
        }

        void MoveItemFinished (Core.ItemDraggable item)
        {
            // Ends the item's action in the wrapping slot first, then has the table area take it.
            wrappingArea.InterruptAction (item);
            tableArea.ForceTriggerAction (item);
        }

        public void ChangePaperColor (Core.WrapEffectType type)
        {
            paperType = type;
            UpdateVisual ();
        }

        void UpdateVisual ()
        {
            // If no entry matches, List.Find returns a default struct whose SVG fields are null.
            WrappingPaperManager.WrappingPaperData data = WrappingPaperManager.GetWrappingPaperData (paperType);
            paperSVG.vectorGraphics = data.tablePaperSvg;
        }
    }
}
