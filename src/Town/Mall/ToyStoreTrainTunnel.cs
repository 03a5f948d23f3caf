/*
 * Switches all tunnel light renderers on or off with each tap, starting from the serialized on
 * value; touch is wired only when a receiver is assigned.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DPCommon;
using SVGImporter;

namespace DRATEREX.Town.Mall
{
	public class ToyStoreTrainTunnel : MonoBehaviour, IInitializeable
	{
		[SerializeField]
		private DPRaycastReceiver touchReceiver;

		[SerializeField]
		private SVGRenderer[] lights;

		[SerializeField]
		private bool on;

		public void Initialize()
		{
			if (touchReceiver != null)
			{
				touchReceiver.OnTouch += HandleOnTouch;
			}
		}

		private void HandleOnTouch(DPRaycastHit touch)
		{
			ToggleLights();
		}

		private void ToggleLights()
		{
			// The renderers are not set to match on until the first tap.
			on = !on;

			for (int i = 0; i < lights.Length; i++)
			{
				lights[i].enabled = on;
			}
		}
	}
}
