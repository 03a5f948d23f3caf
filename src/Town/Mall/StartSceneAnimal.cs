/*
 * Drives one start-scene animal by forwarding commands to visual for faces, limpManager for
 * tweened poses, and sortedRendererController for draw order, plus a Unity Animation component for
 * named clips. Initialize must run first: it initializes those three parts, then applies and
 * snapshots the sorting settings. Each pose command pairs a limpManager animation with a face:
 * Walk and Stand use Normal, while the waves and Jump use Happy.
 */
using System;
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;
using EasyEditor;

namespace DRATEREX.Town.Mall
{
	public class StartSceneAnimal : MonoBehaviour, IInitializeable
	{
		[SerializeField] private StartSceneAnimalVisual visual;
		[SerializeField] private StartSceneAnimalLimpManager limpManager;
		[SerializeField] private SortedRendererController sortedRendererController;
		[SerializeField] private Animation animation;

		[Serializable]
		protected struct AnimalSortingSettings
		{
			[ReadOnly] public string sortingLayerName;
			public int sortingLayerValue;
			public int sortingOrder;
		}
		/// <summary>
		/// Inspector-edited layer index and relative order; the name field is derived from the
		/// index whenever the settings are validated.
		/// </summary>
		[SerializeField] protected AnimalSortingSettings sortingSettings;
		/// <summary>
		/// Copy of sortingSettings taken at the end of Initialize; ApplyDefaultSortingSettings
		/// restores it.
		/// </summary>
		protected AnimalSortingSettings defaultSortingSettings;

		public StartSceneAnimalVisual Visual
		{
			get
			{
				return visual;
			}
		}

		#region IInitializeable implementation
		public void Initialize()
		{
			visual.Initialize();
			limpManager.Initialize();
			sortedRendererController.Initialize();

			ApplySortingSettings();
			// Taken after ApplySortingSettings, so the stored defaults are the clamped, validated
			// values.
			defaultSortingSettings = sortingSettings;
		}
		#endregion

		#region Sorting
		private void OnValidate()
		{
			// update sorting layer name when value changed via dropdown
			sortingSettings = ValidateSortingSettings(sortingSettings);
		}

		[Inspector]
		private void ApplySortingSettings()
		{
			// Outside play mode the controller is initialized here before use, so this method can
			// also run in the editor.
			if (Application.isPlaying == false)
				sortedRendererController.Initialize();

			sortingSettings = ValidateSortingSettings(sortingSettings);

			sortedRendererController.SetSortingLayerAndRelativeSortingOrder(sortingSettings.sortingLayerValue,
																			sortingSettings.sortingOrder);
		}

		/// <summary>
		/// Clamps the layer index into the project's sorting layers and refreshes the name to
		/// match; e.g. with 4 layers an index of 7 becomes 3. The struct arrives as a copy, so
		/// callers must assign the result back.
		/// </summary>
		private AnimalSortingSettings ValidateSortingSettings(AnimalSortingSettings sortingSettings)
		{
			sortingSettings.sortingLayerValue = Mathf.Clamp(sortingSettings.sortingLayerValue, 0,
															SortingLayer.layers.Length - 1);
			sortingSettings.sortingLayerName = SortingLayer.layers[sortingSettings.sortingLayerValue].name;
			return sortingSettings;
		}

		public void ApplyDefaultSortingSettings()
		{
			sortingSettings = defaultSortingSettings;

			ApplySortingSettings();
		}

		/// <summary>
		/// Changes the current settings without touching the saved defaults, so
		/// ApplyDefaultSortingSettings can still bring those back.
		/// </summary>
		public void SetSortingLayerAndRelativeSortingOrder(int sortingLayerValue, int sortingOrder)
		{
			sortingSettings.sortingLayerValue = sortingLayerValue;
			sortingSettings.sortingOrder = sortingOrder;
			sortingSettings = ValidateSortingSettings(sortingSettings);

			sortedRendererController.SetSortingLayerAndRelativeSortingOrder(sortingSettings.sortingLayerValue,
																			sortingSettings.sortingOrder);
		}
		#endregion

		public void SetFace(AnimalFaceType faceType)
		{
			visual.SetFace(faceType);
		}

		public void Walk()
		{
			limpManager.AnimateWalking();
			visual.SetFace(AnimalFaceType.Normal);
		}

		public void Stand()
		{
			limpManager.AnimateToDefaultPose();
			visual.SetFace(AnimalFaceType.Normal);
		}

		public void WaveLeft()
		{
			limpManager.AnimateWaving(true);
			visual.SetFace(AnimalFaceType.Happy);
		}

		public void WaveRight()
		{
			limpManager.AnimateWaving(false);
			visual.SetFace(AnimalFaceType.Happy);
		}

		public void WaveBothHands()
		{
			limpManager.AnimateWavingBothHands();
			visual.SetFace(AnimalFaceType.Happy);
		}

		public void Jump()
		{
			limpManager.AnimateJumping();
			visual.SetFace(AnimalFaceType.Happy);
		}

		public void PlayAnimation(string name)
		{
			animation.Play(name);
		}

		public void PlayAnimationQueued(string name)
		{
			animation.PlayQueued(name);
		}

		public void StopAnimation(string name)
		{
			animation.Stop(name);
		}
	}
}
