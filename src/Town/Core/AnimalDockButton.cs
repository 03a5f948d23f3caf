/*
 * A dock button that passes touches on through OnButtonTouch, shows the graphic for the dock's
 * state, and pulses in height after 10 seconds idle. ResetScaleTween schedules the pulse;
 * StopScale cancels it and restores the normal scale.
 */
namespace DRATEREX.Town.Core {
	using SVGImporter;
	using DPCommon;
	using DG.Tweening;
	using System;
	using System.Collections;
	using UnityEngine;

	public class AnimalDockButton : MonoBehaviour {
		[SerializeField]
		private SVGRenderer svgRender;
		[SerializeField]
		private SVGAsset svgOpen;
		[SerializeField]
		private SVGAsset svgClose;
		[SerializeField]
		private AnimationCurve scaleCurve;

		/// <summary>
		/// Raised by OnTouch; a touch with no listener does nothing.
		/// </summary>
		public Action OnButtonTouch;

		private const float scaleDelayTime = 10f;

		private Tweener scaleTween;
		private IEnumerator scaleInvoke;

		public void Initialize() {
			SwitchSvg(false);
		}

		private void OnDestroy() {
			KillScaleTween();
			InvokeHelper.CancelInvoke(scaleInvoke);
		}

		public void OnTouch() {
			if (OnButtonTouch != null) {
				OnButtonTouch();
			}
		}

		public void ResetScaleTween() {
			KillScaleTween();
			InvokeHelper.CancelInvoke(scaleInvoke);
			scaleInvoke = InvokeHelper.Invoke(ScaleDockButton, scaleDelayTime);
		}

		public void StopScale() {
			KillScaleTween();
			InvokeHelper.CancelInvoke(scaleInvoke);
			transform.localScale = Vector3.one;
		}

		public void SwitchSvg(bool isOpen) {
			// When the dock is open, the close graphic is shown, and the reverse.
			svgRender.vectorGraphics = isOpen ? svgClose : svgOpen;
		}

		private void ScaleDockButton() {
			KillScaleTween();
			// Loops forever, yoyoing the Y scale to 1.04 over 2 seconds each way; only
			// KillScaleTween stops it.
			scaleTween = transform.DOScaleY(1.04f, 2f).SetEase(scaleCurve).SetLoops(-1, LoopType.Yoyo);
		}

		private void KillScaleTween() {
			if (scaleTween != null) {
				scaleTween.Kill();
			}
		}
	}
}
