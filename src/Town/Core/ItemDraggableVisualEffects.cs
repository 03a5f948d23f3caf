/*
 * Keeps an item's wrap state (wrapped or not, paper type and box index), which is also all of its
 * save data, and draws the chosen box SVG just above the item's top renderer. The box size is
 * picked from the item's collider, so InitializeWrapEffect should run before WrapItem. Sorting is
 * applied again whenever the assigned render controller updates. The drag effect follows a
 * DPDrag2D bound through InitializeDraggingEffects, and cooking is a flag plus an effect that is
 * played or stopped.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DPCommon;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The effects of an item: the gift box it is wrapped in (in the box of its paper that fits
    /// its size), the puff of wrapping, the cooking effect, and the effect while it is dragged.
    /// Wrapping and unwrapping are reported with whether they came from save data.
    /// </summary>
    public class ItemDraggableVisualEffects : MonoBehaviour
    {
        [Serializable]
        public struct WrapVisual
        {
            public WrapEffectType wrapType;

            /// <summary>
            /// The boxes of this paper, from small to big.
            /// </summary>
            public SVGAsset[] boxes;
        }

        /// <summary>
        /// The arguments are (wrapped, bySaveData): WrapItem always passes false, and ApplySaveData
        /// passes true.
        /// </summary>
        public event Action<bool, bool> OnWrapEffectToggled;

        [SerializeField]
        private SVGRenderer wrapRenderer;

        [SerializeField]
        private List<WrapVisual> wrapVisuals = new List<WrapVisual>();

        [SerializeField]
        private EffectController wrapEffect;

        [SerializeField]
        private EffectController cookingEffect;

        [SerializeField]
        private EffectController draggingEffect;

        /// <summary>
        /// Only WrapItem checks this; ApplySaveData wraps even when wrapping is not allowed.
        /// </summary>
        private bool canWrap = true;
        private WrapEffectType wrapType;
        /// <summary>
        /// Saved as it is, and clamped to the paper's boxes when shown.
        /// </summary>
        private int wrapSVGIndex;
        private Collider2D wrapCollider;
        private DPDrag2D drag;
        private SortedRendererController renderController;

        public bool IsWrapped { get; private set; }
        public bool IsCooking { get; private set; }

        public bool CanWrap {
            get { return canWrap; }
            set { canWrap = value; }
        }

        public SortedRendererController RenderController {
            get { return renderController; }
            // Moving the subscription from the old controller to the new one leaves a single
            // controller driving the box's order.
            set {
                if (renderController != null) {
                    renderController.OnControllerUpdated -= SortWrapBox;
                }
                renderController = value;
                if (renderController != null) {
                    renderController.OnControllerUpdated += SortWrapBox;
                }
            }
        }

        public void InitializeDraggingEffects(DPDrag2D itemDrag)
        {
            // Unsubscribing from the previous drag first keeps the effect from being driven twice;
            // passing null detaches it.
            if (drag != null) {
                drag.OnDragStart -= HandleOnDragStart;
                drag.OnDragEnd -= HandleOnDragEnd;
            }
            drag = itemDrag;
            if (drag != null) {
                drag.OnDragStart += HandleOnDragStart;
                drag.OnDragEnd += HandleOnDragEnd;
            }
        }

        public void InitializeWrapEffect(Collider2D itemCollider)
        {
            wrapCollider = itemCollider;
            // The stored box index is kept, not measured again against the new collider.
            ShowBox(IsWrapped);
        }

        /// <summary>
        /// Wraps the item in the paper, unless it may not be wrapped or already is.
        /// </summary>
        public void WrapItem(WrapEffectType type, bool animate)
        {
            // To change the paper of a wrapped item, unwrap it first.
            if (!canWrap || IsWrapped) {
                return;
            }
            Wrap(type, BoxIndexForSize(type));
            if (animate && wrapRenderer != null) {
                wrapRenderer.transform.DOPunchScale(Vector3.one * 0.2f, 0.3f);
            }
            RaiseWrapToggled(true, false);
        }

        public void UnWrapItem(bool bySaveData)
        {
            if (!IsWrapped) {
                return;
            }
            IsWrapped = false;
            ShowBox(false);
            // Restoring from save data unwraps silently, without the puff.
            if (!bySaveData) {
                PlayWrapEffect();
            }
            RaiseWrapToggled(false, bySaveData);
        }

        public void PlayWrapEffect()
        {
            if (wrapEffect != null) {
                wrapEffect.Play();
            }
        }

        public void StartCookingEffect(bool playEffect)
        {
            IsCooking = true;
            if (playEffect && cookingEffect != null) {
                cookingEffect.Play();
            }
        }

        public void StopCookingEffect()
        {
            IsCooking = false;
            if (cookingEffect != null) {
                cookingEffect.Stop();
            }
        }

        public EffectSaveData GetSaveData()
        {
            return new EffectSaveData { IsWrapped = IsWrapped, WrapType = wrapType, WrapSVGIndex = wrapSVGIndex };
        }

        public void ApplySaveData(EffectSaveData data)
        {
            if (data.IsWrapped) {
                // An item that is already wrapped keeps its paper and box even if the save
                // differs, and no event is raised.
                if (!IsWrapped) {
                    Wrap(data.WrapType, data.WrapSVGIndex);
                    RaiseWrapToggled(true, true);
                }
            } else {
                UnWrapItem(true);
            }
        }

        /// <summary>
        /// Back to a new item's effects: unwrapped, wrappable, not cooking.
        /// </summary>
        public void ResetToDefault()
        {
            // No event is raised, and wrapType and wrapSVGIndex keep their values; they are saved,
            // but ApplySaveData ignores them while IsWrapped is false.
            IsWrapped = false;
            canWrap = true;
            ShowBox(false);
            StopCookingEffect();
            if (draggingEffect != null) {
                draggingEffect.Stop();
            }
        }

        private void Wrap(WrapEffectType type, int boxIndex)
        {
            IsWrapped = true;
            wrapType = type;
            wrapSVGIndex = boxIndex;
            ShowBox(true);
        }

        private void ShowBox(bool show)
        {
            if (wrapRenderer == null) {
                return;
            }
            if (show) {
                // Find on this list of structs gives a default WrapVisual when no paper matches,
                // and its boxes is null, so the renderer keeps its previous SVG while being
                // enabled.
                SVGAsset[] boxes = wrapVisuals.Find(v => v.wrapType == wrapType).boxes;
                if (boxes != null && boxes.Length > 0) {
                    // A saved index of 5 with three boxes shows box 2.
                    wrapRenderer.vectorGraphics = boxes[Mathf.Clamp(wrapSVGIndex, 0, boxes.Length - 1)];
                }
                SortWrapBox();
            }
            wrapRenderer.enabled = show;
        }

        /// <summary>
        /// The smallest box of the paper that covers the item's collider, else the biggest.
        /// </summary>
        private int BoxIndexForSize(WrapEffectType type)
        {
            SVGAsset[] boxes = wrapVisuals.Find(v => v.wrapType == type).boxes;
            if (boxes == null || boxes.Length == 0) {
                return 0;
            }
            // Without a collider the size is zero, so the first non-null box fits. With a 1.2 by
            // 0.8 item and boxes of 1 by 1, 1.5 by 1 and 2 by 2, box 0 is too narrow and box 1 is
            // chosen; a 3 by 3 item gets the last box, box 2. Null boxes are skipped.
            Vector3 itemSize = wrapCollider != null ? wrapCollider.bounds.size : Vector3.zero;
            for (int i = 0; i < boxes.Length; i++) {
                if (boxes[i] != null && boxes[i].bounds.size.x >= itemSize.x && boxes[i].bounds.size.y >= itemSize.y) {
                    return i;
                }
            }
            return boxes.Length - 1;
        }

        private void SortWrapBox()
        {
            if (wrapRenderer == null || renderController == null || renderController.Renderers == null || renderController.Renderers.Count == 0) {
                return;
            }
            // The controller's top layer value is used as an index into SortingLayer.layers. An
            // order one above the top puts the box over the item: a top order of 7 gives 8.
            wrapRenderer.sortingLayerID = SortingLayer.layers[renderController.GetTopSortingLayerValue()].id;
            wrapRenderer.sortingOrder = renderController.GetTopOrderInLayer() + 1;
        }

        private void RaiseWrapToggled(bool wrapped, bool bySaveData)
        {
            if (OnWrapEffectToggled != null) {
                OnWrapEffectToggled(wrapped, bySaveData);
            }
        }

        private void HandleOnDragStart(DPDrag dragged)
        {
            if (draggingEffect != null) {
                draggingEffect.Play();
            }
        }

        private void HandleOnDragEnd(DPDrag dragged)
        {
            if (draggingEffect != null) {
                draggingEffect.Stop();
            }
        }
    }
}
