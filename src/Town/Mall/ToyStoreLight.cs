/*
 * A touchable toy-store light that shows its on or off image, runs or stops its effect, and
 * reports its state and weight to the owner on each touch toggle. Its starting state comes from
 * the serialized on flag and is returned by Initialize. Toggle sounds stay muted until the scene
 * manager signals that the scene is initialized.
 */
using DRATEREX.Town.Core;
using System;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class ToyStoreLight : MonoBehaviour
	{
		private Action<ToyStoreLightInfo> ToggleDelegate;

		[SerializeField]
		private DPCommon.DPRaycastReceiver receiver;

		[SerializeField]
		private SVGImporter.SVGRenderer onSVG;

		[SerializeField]
		private SVGImporter.SVGRenderer offSVG;

		[SerializeField]
		private bool on = true;

		[SerializeField]
		private float weight = 1f;

		[SerializeField]
		private EffectController effect;

		private bool isInit;


		public ToyStoreLightInfo Initialize(Action<ToyStoreLightInfo> ToggleCallBack)
		{
			ToggleLight(on);
			// This is assigned after the first ToggleLight, so the starting state reaches the
			// caller only as the returned info, not as a toggle.
			ToggleDelegate = ToggleCallBack;
			// Removing before adding keeps a single subscription if Initialize runs again.
			receiver.OnTouch -= HandleOnTouch;
			receiver.OnTouch += HandleOnTouch;
			if (Application.isPlaying)
			{
				LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
				LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
			}
			return new ToyStoreLightInfo(on, weight);
		}


		private void OnSceneInitialized()
		{
			LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
			isInit = true;
		}


		private void HandleOnTouch(DPCommon.DPRaycastHit touch)
		{
			ToggleLight(!on);
		}


		private void ToggleLight(bool on)
		{
			this.on = on;
			if (onSVG != null)
			{
				onSVG.enabled = on;
			}
			if (offSVG != null)
			{
				offSVG.enabled = !on;
			}
			if (effect != null)
			{
				if (on)
				{
					effect.gameObject.SetActive(true);
					effect.Play(0f);
				}
				else
				{
					effect.Stop();
					effect.gameObject.SetActive(false);
				}
			}
			if (ToggleDelegate != null)
			{
				ToggleDelegate(new ToyStoreLightInfo(on, weight));
			}
			if (isInit)
			{
				LocalSceneManager.Instance.SoundPlayer.Play(on ? "General_Light_On" : "General_Light_Off");
			}
		}
	}
}
