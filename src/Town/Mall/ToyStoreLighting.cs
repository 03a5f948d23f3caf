/*
 * Darkens the toy store with a mask whose opacity follows the weighted share of lights that are
 * on. Initialize sums the lights' weights and starting states, and each toggle shifts the share by
 * that light's weight. Update then eases the shown value toward the target by at most 1 per
 * second.
 */
namespace DRATEREX.Town.Mall
{
	using DRATEREX.Town.Core;
	using SVGImporter;
	using UnityEngine;


	public class ToyStoreLighting : SaveableObjectStatic
	{
		[SerializeField]
		private ToyStoreLight[] lights;

		[SerializeField]
		private SVGRenderer darkMask;

		private float lightValue;

		private float totalWeight;

		private float targetLightValue;

		private float currentLightValue;


		public override void Initialize()
		{
			base.Initialize();
			if (Application.isPlaying)
			{
				totalWeight = 0f;
				for (int i = 0; i < lights.Length; i++)
				{
					ToyStoreLightInfo info = lights[i].Initialize(OnLightToggle);
					totalWeight += info.Weight;
					lightValue += info.Weight * (info.On ? 1f : 0f);
				}
				lightValue /= totalWeight;
				darkMask.enabled = true;
				SetLightValue(lightValue, true);
			}
		}


		private void OnLightToggle(ToyStoreLightInfo info)
		{
			lightValue += info.Weight * (info.On ? 1f : -1f) / totalWeight;
			SetLightValue(lightValue, false);
		}


		private void SetLightValue(float value, bool immediately = false)
		{
			// Maps a share of 0 to 1 onto brightness 0.3 to 1. For example, lights weighing 1 (on)
			// and 3 (off) give a share of 0.25, brightness 0.475 and mask alpha 0.525.
			targetLightValue = Mathf.Lerp(0.3f, 1f, value);
			if (immediately)
			{
				currentLightValue = targetLightValue;
				UpdateLightValue();
			}
		}


		private void Update()
		{
			if (currentLightValue != targetLightValue)
			{
				currentLightValue = Mathf.MoveTowards(currentLightValue, targetLightValue, Time.deltaTime);
				UpdateLightValue();
			}
		}


		private void UpdateLightValue()
		{
			Color maskColor = darkMask.color;
			maskColor.a = 1f - currentLightValue;
			darkMask.color = maskColor;
		}
	}
}
