/*
 * Switches a street light between on and off by activating the matching renderer objects and
 * lighting or darkening its LightController by lightValue. Awake applies the serialized starting
 * state silently; Toggle flips the state and plays a sound.
 */
namespace DRATEREX.Town.Street
{
	using DRATEREX.Town.Core;
	using SVGImporter;
	using UnityEngine;


	public class StreetStreet1Roadlight : MonoBehaviour
	{
		[SerializeField]
		private SVGRenderer onRender;

		[SerializeField]
		private SVGRenderer[] onRenderList;

		[SerializeField]
		private SVGRenderer offRender;

		[SerializeField]
		private SVGRenderer[] offRenderList;

		[SerializeField]
		private LightController light;

		[SerializeField]
		private bool on = false;

		[SerializeField]
		private float lightValue = 0.6f;


		private void Awake()
		{
			Initialize();
		}


		private void Initialize()
		{
			DoToggle(on);
		}


		public void Toggle()
		{
			on = !on;
			LocalSceneManager.Instance.SoundPlayer.Play("StreetLight", transform);
			DoToggle(on);
		}


		/// <summary>
		/// Applies the given state to the visuals and light only. It neither stores the state in on
		/// nor plays a sound, so Toggle still flips the stored flag.
		/// </summary>
		public void DoToggle(bool on)
		{
			if (onRender != null)
			{
				onRender.gameObject.SetActive(on);
			}
			if (offRender != null)
			{
				offRender.gameObject.SetActive(!on);
			}
			if (onRenderList != null)
			{
				foreach (SVGRenderer rd in onRenderList)
				{
					rd.gameObject.SetActive(on);
				}
			}
			if (offRenderList != null)
			{
				foreach (SVGRenderer rd in offRenderList)
				{
					rd.gameObject.SetActive(!on);
				}
			}
			ToggleLight(on);
		}


		private void ToggleLight(bool on)
		{
			if (light != null)
			{
				if (on)
				{
					light.Light(lightValue);
				}
				else
				{
					light.Dark(lightValue);
				}
			}
		}
	}
}
