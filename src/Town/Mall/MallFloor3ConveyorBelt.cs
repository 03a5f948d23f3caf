/*
 * Runs a conveyor belt that cycles its owned slot areas along a DOTween path. After the scene
 * finishes initializing, every slot is hidden and the belt sound starts. ShotFood then sends one
 * slot at a time from the path's first waypoint along the whole path in 5.3 s, hides it on
 * arrival, and schedules itself again every 1.2 s, taking slots round-robin.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Mall
{
    public class MallFloor3ConveyorBelt : SaveableObjectStatic
    {
        [SerializeField] private DOTweenPath path;

        private const float shotFoodInterval = 1.2f;

        private int currentIndex = 0;
        private Vector3[] pathArray;

        private IEnumerator currentInvoke;

        private void OnDestroy()
        {
            InvokeHelper.CancelInvoke(currentInvoke);

            foreach (var slot in ownedAreas)
                slot.transform.DOKill();
        }

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
            }
        }

        private void OnSceneInitialized()
        {
            // Unsubscribing here makes the belt start only once, even if the scene reports
            // initialization again.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;

            // The waypoints are cached once, and every launch reuses the same array.
            pathArray = path.wps.ToArray();

            foreach (var slot in ownedAreas)
                slot.ToggleArea(ObjectState.InActiveAndHiding);

            ShotFood();

            LocalSceneManager.Instance.SoundPlayer.Play("General_ConveyorBelt", transform);
        }

        private void ShotFood()
        {
            // The index wraps after the increment. With 3 slots, launches use slots 0, 1, 2, 0,
            // and so on.
            var slot = ownedAreas[currentIndex++];
            slot.transform.position = pathArray[0];
            slot.ToggleArea(ObjectState.Active);
            slot.transform.DOPath(pathArray, 5.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                slot.ToggleArea(ObjectState.InActiveAndHiding);
            });

            if (currentIndex >= ownedAreas.Count) currentIndex = 0;

            // The handle is stored so that OnDestroy can cancel the pending next launch.
            currentInvoke = InvokeHelper.Invoke(ShotFood, shotFoodInterval);
        }
    }
}
