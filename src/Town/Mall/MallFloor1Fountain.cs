/*
 * Routes a touch to the nearest water jet of the fountain. A stopped jet starts playing, a looping
 * jet stops, and a jet in any other state ignores the touch.
 */
using DRATEREX.Town.Core;
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Mall{
    public class MallFloor1Fountain : MonoBehaviour{
        [SerializeField] private MallFloor1FountainWater[] waters = null;

        public void OnTouch(DPRaycastHit touch){
            int touchedIndex = GetTouchedIndex(touch);
            MallFloor1FountainWater target = waters[touchedIndex];
            if (target.waterState == MallFloor1FountainWater.FountainWaterState.stopped){
                target.Play();
            }
            else if (target.waterState == MallFloor1FountainWater.FountainWaterState.loop){
                target.Stop();
            }
        }

        /// <summary>
        /// Returns the index of the water closest to the touch. Distance starts at 1000, so if
        /// every water is 1000 units or more away, the result is index 0. waters must not be empty,
        /// because OnTouch indexes it directly.
        /// </summary>
        private int GetTouchedIndex(DPRaycastHit touch){
            int index = 0;
            float distance = 1000f;
            for (int i = 0; i < waters.Length; i++){
                float waterDistance = Vector2.Distance(waters[i].transform.position, touch.worldPosition);
                if (waterDistance < distance){
                    distance = waterDistance;
                    index = i;
                }
            }

            return index;
        }
    }
}
