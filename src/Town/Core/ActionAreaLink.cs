using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An area that stands in for another: items hovering over it, dropped on it or taken out
    /// through it are passed on to the linked area, the drop point moved as the reposition
    /// settings say. Its own state only decides whether it passes anything on; toggling it leaves
    /// the linked area as it is.
    /// </summary>
    public class ActionAreaLink : ActionArea
    {
        [SerializeField]
        protected ActionArea linkedArea;

        [SerializeField]
        private ActionAreaLinkRepositionSettings repositionSettings;

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return linkedArea != null && base.CanItemTriggerArea(item, ignoreActiveStatus)
                && linkedArea.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        /// <summary>
        /// The link hears hovering items while it is active, whether or not the linked area does.
        /// </summary>
        public override bool CanItemTriggerHooverArea(ItemDraggable item)
        {
            return base.CanItemTriggerArea(item);
        }

        public override void OnItemHovering(ItemDraggable item)
        {
            base.OnItemHovering(item);
            if (linkedArea != null && linkedArea.CanItemTriggerHooverArea(item)) {
                linkedArea.OnItemHovering(item);
            }
        }

        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            if (CanItemTriggerArea(item)) {
                return linkedArea.TriggerAction(item, useTween, Reposition(desiredPosition));
            }
            return fallbackArea != null && fallbackArea.TriggerAction(item, useTween, desiredPosition);
        }

        public override bool ForceTriggerAction(ItemDraggable item, Vector2? desiredPosition = null)
        {
            if (CanItemTriggerArea(item, true)) {
                return linkedArea.ForceTriggerAction(item, Reposition(desiredPosition));
            }
            return false;
        }

        public override void InterruptAction(ItemDraggable item)
        {
            if (linkedArea != null) {
                linkedArea.InterruptAction(item);
            }
        }

        /// <summary>
        /// Moves the drop point into the linked area's bounds: onto the aligned edge, inside, or
        /// to a random point inside; with no reposition it is passed on as it is.
        /// </summary>
        private Vector2? Reposition(Vector2? desiredPosition)
        {
            ActionAreaLinkRepositionMode mode = repositionSettings.repositionMode;
            if (mode == ActionAreaLinkRepositionMode.None) {
                return desiredPosition;
            }
            Collider2D area = linkedArea is ActionAreaAttach ? ((ActionAreaAttach)linkedArea).AreaCollider : linkedArea.GetComponent<Collider2D>();
            if (area == null) {
                return desiredPosition;
            }

            Bounds bounds = area.bounds;
            if (mode == ActionAreaLinkRepositionMode.ToInsideRandom) {
                return new Vector2(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y));
            }

            Vector2 point = desiredPosition.HasValue ? desiredPosition.Value : (Vector2)bounds.center;
            point.x = Mathf.Clamp(point.x, bounds.min.x, bounds.max.x);
            point.y = Mathf.Clamp(point.y, bounds.min.y, bounds.max.y);
            if (mode == ActionAreaLinkRepositionMode.ToEdge) {
                switch (repositionSettings.repositionAlignment) {
                    case ActionAreaLinkRepositionAlignment.Bottom:
                        point.y = bounds.min.y;
                        break;
                    case ActionAreaLinkRepositionAlignment.Top:
                        point.y = bounds.max.y;
                        break;
                    case ActionAreaLinkRepositionAlignment.Left:
                        point.x = bounds.min.x;
                        break;
                    case ActionAreaLinkRepositionAlignment.Right:
                        point.x = bounds.max.x;
                        break;
                }
            }
            return point;
        }
    }
}
