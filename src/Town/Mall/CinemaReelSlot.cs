/*
 * Slot that spins a reel while one is attached and tells the projector which film to show.
 * Attaching tweens the spin factor smooth to maxSpeed over one second and maps item ids 20609 to
 * 20612 onto films 0 to 3. Removing the reel turns the screen off and tweens smooth back to zero.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Mall
{
	public class CinemaReelSlot : ActionAreaSwap
	{
		[SerializeField]
		private CinemaProjector projector;
		[SerializeField]
		private Transform GreyRotatedReel;

		Quaternion targetRotation = new Quaternion();
		Quaternion rotateReelTargetRotation = new Quaternion();

		public Transform tempRotateReel;

		private Tweener tweener;

		[Range(0.0f, 1.0f)]
        [SerializeField]
        private float maxSpeed = 0.2f;

		public float smooth = 1;

		public override void Initialize ()
		{
			base.Initialize ();

			// Zero, so nothing spins until the first reel is attached.
			smooth = 0;
            targetRotation = GreyRotatedReel.rotation;
            rotateReelTargetRotation = targetRotation;
		}

		protected override void OnDestroy ()
		{
			TryKillTween();
			base.OnDestroy ();
		}

        protected override void OnActionTriggered(ItemDraggable itemDraggable)
		{
			base.OnActionTriggered (itemDraggable);
			TweenRotationSpeed(maxSpeed);
			// Find returns null when the reel has no child named Rotate, and then Update spins
			// nothing.
			tempRotateReel = itemDraggable.transform.Find("Rotate");

			if(itemDraggable.ItemId == 20609)// cinema_prop_reel01
			{
				projector.ForceSetFilm(0);
			}

			if(itemDraggable.ItemId == 20610)// cinema_prop_reel02
			{
				projector.ForceSetFilm(1);
			}

			if(itemDraggable.ItemId == 20611)// cinema_prop_reel03
			{
				projector.ForceSetFilm(2);
			}

			if(itemDraggable.ItemId == 20612)// cinema_prop_reel04
			{
				projector.ForceSetFilm(3);
			}
		}

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			base.OnActionInterrupted (itemDraggable);
			projector.TurnOffScreen();
			TweenRotationSpeed(0);
		}

		void Update() 
		{
			if(tempRotateReel != null)
			{
				// Both targets gain 60 degrees about z every frame, and their Euler angles, scaled
				// by smooth and deltaTime, give this frame's spin.
				targetRotation *= Quaternion.AngleAxis(60f, new Vector3(0, 0, 1));
				rotateReelTargetRotation *= Quaternion.AngleAxis(60f, new Vector3(0, 0, 1));

				GreyRotatedReel.Rotate(-targetRotation.eulerAngles * (10 * smooth * Time.deltaTime));
				tempRotateReel.Rotate(-rotateReelTargetRotation.eulerAngles * (10 * smooth * Time.deltaTime));
			}
		}

		private void TweenRotationSpeed(float targetSpeed)
		{
			TryKillTween();

			tweener = DOTween.To(()=> smooth, (x)=> smooth = x, targetSpeed, 1f);
		}

		private void TryKillTween()
		{
			if(tweener != null && tweener.IsPlaying())
			{
				tweener.Kill();
				tweener = null;
			}
		}
	}
}
