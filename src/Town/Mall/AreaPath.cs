/*
 * Moves an item that triggers this area along a curve through the pathPoints transforms, with a
 * short squash on its scale. TriggerAction replaces the caller's useTween with the opposite of
 * CanItemTriggerArea(item, false). Once the base class reports the action triggered, DoPath builds
 * world positions and starts both tweens. Both tweens are killed when this object is destroyed.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class AreaPath : ActionAreaAttach
    {
        [SerializeField]
        private ActionAreaAttach destinationArea;

        private Tweener pathTween;
        private Tweener scaletween;

        [SerializeField]
        private float duration = 1.5f;

        [SerializeField]
        private int resolution = 10;

        [SerializeField]
        private List<Transform> pathPoints = new List<Transform>();

        public override bool TriggerAction(ItemDraggable item, bool useTween, Vector2? desiredPosition)
        {
            return base.TriggerAction(item, !CanItemTriggerArea(item, false), desiredPosition);
        }

        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            base.OnActionTriggered(itemDraggable);

            DoPath(itemDraggable);
        }

        private void DoPath(ItemDraggable itemDraggable)
        {
            // Point positions are read each time the action fires, so moving a point transform
            // changes later paths.
            List<Vector3> pathVector = new List<Vector3>();

            foreach (var point in pathPoints)
            {
                pathVector.Add(point.position);
            }

            pathTween = itemDraggable.transform.DOPath(pathVector.ToArray(), duration, PathType.CatmullRom, PathMode.Sidescroller2D, resolution);
            // The punch runs 10% longer than the path, 1.65 s with the default 1.5 s, and shrinks
            // scale by 0.1 on each axis before springing back.
            scaletween = itemDraggable.transform.DOPunchScale(new Vector3(-0.1f, -0.1f, -0.1f), duration * 1.1f, 1, 1);
        }

        private void OnDestroy()
        {
            if (scaletween != null)
            {
                scaletween.Kill();
            }

            if (pathTween != null)
            {
                pathTween.Kill();
            }
        }
    }
}
