/*
 * Shows one randomly chosen bird at a time in the pet shop window, in an endless loop. Initialize
 * hides every bird and, in play mode only, calls DisplayBird. DisplayBird places a random bird at
 * a random start point and builds a DOTween sequence that goes out to the paired end point and
 * back. When the sequence completes, DisplayOver hides the bird and schedules the next DisplayBird
 * after a random wait of 2 to 5 seconds. The sequence and the pending call are kept in fields so
 * OnDestroy can stop both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
    public class MallFloor2PetShopWindowBirds : ObjectInitializer
    {
        [SerializeField]
        List<Transform> birdList = null;
        [SerializeField]
        List<Transform> startPoints = null;
        [SerializeField]
        List<Transform> endPoints = null;

        Sequence sequence;
        /// <summary>
        /// Handle that InvokeHelper returns for the pending DisplayBird call, kept so OnDestroy can
        /// cancel it.
        /// </summary>
        IEnumerator currentInvoke;
        Transform bird;

        //Constants
        private const float movingDelayTime = 0.5f;
        private const float movingTime = 1f;
        private const float stayTime = 2f;
        private const float minDelay = 2f;
        private const float maxDelay = 5f;

        void OnDestroy()
        {
            if (sequence != null)
            {
                sequence.Kill();
            }

            if (currentInvoke != null)
            {
                InvokeHelper.CancelInvoke(currentInvoke);
            }
        }

        public override void Initialize()
        {
            foreach (Transform t in birdList)
            {
                t.gameObject.SetActive(false);
            }
                

            // Skipped outside play mode, so initializing in the editor starts no tweens and
            // schedules no calls.
            if (Application.isPlaying)
            {
                DisplayBird();
            } 
        }
      
        private void DisplayBird()
        {
            // Get Random bird
            int birdIndex = Random.Range(0, birdList.Count);
            bird = birdList[birdIndex];

            //Get Random start point
            int side = Random.Range(0, startPoints.Count);
            Vector3 start = startPoints[side].position;
            Vector3 end = endPoints[side].position;
            bird.position = start;

            bird.gameObject.SetActive(true);

            // One appearance runs about 5 s: a 0.5 s wait, 1 s out, a 2 s stay, 1 s back, then a
            // 0.5 s hold at the start point.
            sequence = DOTween.Sequence();
            sequence.Append(bird.DOMove(end, movingTime).SetDelay(movingDelayTime));
            sequence.Append(bird.DOMove(start, movingTime).SetDelay(stayTime));
            sequence.Append(bird.DOMove(start, 0.5f));
            sequence.OnComplete(DisplayOver);
        }

        void DisplayOver()
        {
            bird.gameObject.SetActive(false);

            float delay = Random.Range(minDelay, maxDelay);
            currentInvoke = InvokeHelper.Invoke(DisplayBird, delay);
        }
    }

}
