/*
 * A revolving door that spins with its sound on the first touch. A touch while it is still
 * spinning loads the shared street, unless a town load is already in progress.
 */
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Mall
{
	public class MallFloor1RevolvingDoor : MonoBehaviour
	{
		[SerializeField]
		private Core.StreetSVGAnimator doorAnimator = null;

		public void OnTouch(){
			if (!doorAnimator.isPlaying)
			{
				doorAnimator.Restart();
                Core.LocalSceneManager.Instance.SoundPlayer.Play("General_Door_Revolve");
            }
			else{
				GoToSharedStreet ();
			}
		}

		public void GoToSharedStreet(){
			if (Core.TownLoader.IsLoading ()) {
				return;
			}
			Core.TownLoader.LoadSharedStreet ();
		}
	}
}
