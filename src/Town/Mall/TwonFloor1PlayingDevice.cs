/*
 * Base class for floor 1 play devices that make the animals on them look happy at intervals. An
 * animal that comes into position in an owned area is added once with a countdown and removed when
 * it detaches. animalList and countdownList stay index-aligned, so both must always change
 * together. Update counts each timer down and, when one reaches zero, shows a happy face for 1 to
 * 2 seconds and restarts that timer.
 */
using UnityEngine;
using System.Collections.Generic;
using DPCommon;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// Parent class of spring
    /// </summary>
    public class TwonFloor1PlayingDevice : Core.SaveableObjectStatic
    {
        //private
        List<Core.Animal> animalList = new List<Core.Animal> ();
        List<float> countdownList = new List<float> ();

        protected override void OnItemInPositionInOwnedArea (Core.ActionAreaAttach area, Core.ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea (area, item);
            if (item.Size == Core.ItemDraggableSize.Animal && !(animalList.Contains (item as Core.Animal)))
            {
                animalList.Add (item as Core.Animal);
                // A zero countdown makes the next Update show the happy face right away.
                countdownList.Add (0f);
            }
        }

        protected override void OnItemDetachedFromOwnedArea (Core.ActionAreaAttach area, Core.ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea (area, item);
            if (item.Size == Core.ItemDraggableSize.Animal)
            {
                Core.Animal animal = item as Core.Animal;
                if (animal != null && animalList.Contains (animal))
                {
                    int index = animalList.IndexOf (animal);
                    animalList.RemoveAt (index);
                    countdownList.RemoveAt (index);
                }
            }
        }

        void ShowHappy (int index)
        {
            float faceDisplayTime = Random.Range (1f, 2f);
            animalList [index].AnimalVisual.SetFace (Core.AnimalFaceType.Happy, faceDisplayTime);
            // The wait covers the face time plus a 3 to 6 second pause; for example, a 1.5 s face
            // and a draw of 4 give 5.5 s.
            countdownList [index] = Random.Range (3f, 6f) + faceDisplayTime;
        }

        void Update ()
        {
            for (int i = 0; i < countdownList.Count; i++)
            {
                if (countdownList [i] > 0f)
                {
                    countdownList [i] -= Time.deltaTime;
                }
                else
                {
                    ShowHappy (i);
                }
            }
        }
    }
}
