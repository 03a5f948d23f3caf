/*
 * Animates a scene door open or shut through the animator's open flag, and blocks interaction for
 * one second after each toggle before a coroutine re-enables it.
 */
using System.Collections;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class CinemaSceneDoor : SceneDoorBase
	{
		[SerializeField]
		private Animator anim;

		public override void Initialize()
		{
			base.Initialize();

			canInteract = true;
		}

		protected override void ToggleDoorVisual(bool on)
		{
			anim.SetBool("open", on);
			canInteract = false;
			StartCoroutine("Toggle");
        }

        IEnumerator Toggle()
        {
            yield return new WaitForSeconds(1);
            canInteract = true;
        }
    }
}
