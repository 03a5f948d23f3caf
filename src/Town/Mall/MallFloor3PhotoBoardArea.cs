/*
 * A photo-board attach area that refuses wrapped items and stops a placed item from being wrapped
 * while it stays there. It plays a sparkle effect above newly placed items, but only after the
 * scene has finished initializing. Before that, items restored during load are positioned
 * silently.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class MallFloor3PhotoBoardArea : ActionAreaAttach
    {
        #region Properties & Variables

        [SerializeField]
        private EffectController effect;

        private bool isInit;

        #endregion

        #region Public Methods

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Removing before adding keeps a single subscription if Initialize runs more than
                // once.
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            if (item.IsWrapped())
            {
                return false;
            }
            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        #endregion

        #region Private Action

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            itemDraggable.EffectManager.CanWrap = false;
            // isInit is false while the scene is still loading, so restored items get no effect.
            if (isInit)
            {
                // The effect sits 0.75 units above the item's position, with z forced to 0.
                effect.transform.position = new Vector3(itemDraggable.transform.position.x, itemDraggable.transform.position.y + 0.75f, 0);
                effect.Play();
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            // Undoes the CanWrap lock set in OnItemPositioned once the item leaves.
            itemDraggable.EffectManager.CanWrap = true;
        }

        private void OnSceneInitialized()
        {
            // One-shot: after the first scene-initialized event, the handler unsubscribes itself.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            isInit = true;
        }

        #endregion
    }
}
