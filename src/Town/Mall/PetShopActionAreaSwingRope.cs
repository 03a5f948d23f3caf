/*
 * Swings a rope when triggered and plays a tightening sound when an item attaches. The swing
 * sequence runs only while svg.isVisible is true. It clears Ready, fires the Swing animator
 * trigger with a swaying sound, and sets Ready again after 1 s. While a swing is under way,
 * Trigger starts nothing and attaching an item plays no tighten sound.
 */
using UnityEngine;
using SVGImporter;
using System.Collections;
using System.Collections.Generic;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class PetShopActionAreaSwingRope : ActionAreaAttach
    {
        [SerializeField]
        private SVGRenderer svg;

        [SerializeField]
        private Animator Animator;

        private bool Ready = true;

        private const string ropeTighten = "Item_Swing_RopeTighten";
        private const string ropeSwaying = "Item_Swing_Swaying";

        public void Trigger()
        {
            // The coroutine is started by name. If the svg isn't visible, it ends at once and
            // Ready stays true.
            if(Ready) StartCoroutine("Sequence");
        }

        private IEnumerator Sequence()
        {
            if (svg.isVisible)
            {
                Ready = false;

                Animator.SetTrigger("Swing");
                
                LocalSceneManager.Instance.SoundPlayer.Play(ropeSwaying, transform);

                yield return new WaitForSeconds(1);

                Ready = true;
            }
        }

        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            base.OnActionTriggered(itemDraggable);

            if(Ready)
            {
                LocalSceneManager.Instance.SoundPlayer.Play(ropeTighten, transform);
            }
        }
    }
}
