/*
 * Launches the rocket on touch and disables the touch collider until the rocket lands. At its
 * raise point the rocket is detached and moved to the front-plan sorting layer. On explosion, the
 * plane plays its shake. On reset, the rocket is reparented, given this object's bottom sorting
 * layer and order, and returned to its saved position and upright rotation.
 */
using DPCommon;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class ToyStoreRocketInteract : SaveableObjectStatic
	{
		[SerializeField]
		private DPRaycastReceiver receiver;

		[SerializeField]
		private ToyStoreRocket rocket;

		[SerializeField]
		private Animation plane;

		private Vector3 rocketOriginalPosition;


		public override void Initialize()
		{
			base.Initialize();
			receiver.OnTouch += HandleOnTouch;
			// The world position is saved once here and restored after every flight.
			rocketOriginalPosition = rocket.transform.position;
		}


		private void HandleOnTouch(DPRaycastHit touch)
		{
			LaunchRocket();
		}


		private void LaunchRocket()
		{
			rocket.Launch(OnRocketRaiseUp, OnRocketExplode, OnRocketReset);
			receiver.GetComponent<Collider2D>().enabled = false;
		}


		private void OnRocketRaiseUp()
		{
			rocket.transform.parent = null;
			rocket.SetRendererLayerAndOrder(SortingLayer.GetLayerValueFromName(SortedRendererStaticValues.SortingLayerFrontPlan), 0);
		}


		private void OnRocketExplode()
		{
			plane.CrossFade("ToyStore_Plane_Shake", 0.3f);
		}


		private void OnRocketReset()
		{
			rocket.transform.parent = transform;
			rocket.SetRendererLayerAndOrder(sortedRendererController.GetBottomSortingLayerValue(), sortedRendererController.GetBottomOrderInLayer());
			rocket.transform.position = rocketOriginalPosition;
			rocket.transform.rotation = Quaternion.identity;
			receiver.GetComponent<Collider2D>().enabled = true;
		}
	}
}
