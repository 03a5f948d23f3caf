/*
 * Shows one film object at a time with its sound, dims the dark area to half alpha while a film
 * shows, and fades it out when the screen turns off. ForceSetFilm(int) stores the index and
 * schedules the show 0.1 seconds later. CycleFilms advances the index with wrap-around, and
 * TurnOffScreen cancels a pending show. OnDestroy sets a flag that blocks later shows and fades.
 */
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	public class CinemaProjector : MonoBehaviour
	{
		[SerializeField]
		private string[] filmsSound;
		[SerializeField]
		private EffectController effect;
		[SerializeField]
		private GameObject[] films;
		[SerializeField]
		private SpriteRenderer darkArea;
		private int currentFilm;
		private bool isQuitingScene;
		/// <summary>
		/// -1 means no sound has been started yet, and TurnOffScreen skips Stop in that case.
		/// </summary>
		private int currentSoundID = -1;

		public void ForceSetFilm(int filmID)
		{
			currentFilm = filmID;
			Invoke("ForceSetFilm", 0.1f);
		}

		public void ForceSetFilm()
		{
			if (isQuitingScene)
			{
				return;
			}
			darkArea.enabled = true;
			Color color = darkArea.color;
			color.a = 0.5f;
			darkArea.DOKill(false);
			darkArea.DOColor(color, 0.5f);
			for (int i = 0; i < films.Length; i++)
			{
				films[i].SetActive(currentFilm == i);
				DRATEREX.Town.Core.LocalSceneManager.Instance.SoundPlayer.Stop(currentSoundID);
				currentSoundID = DRATEREX.Town.Core.LocalSceneManager.Instance.SoundPlayer.Play(filmsSound[currentFilm]);
			}
			effect.Play();
		}

		public void CycleFilms()
		{
			// With 4 films, index 3 wraps to 0, and any lower index moves up by one.
			if (currentFilm < films.Length - 1)
			{
				currentFilm++;
				ForceSetFilm();
			}
			else
			{
				currentFilm = 0;
				ForceSetFilm();
			}
		}

		public void TurnOffScreen()
		{
			CancelInvoke("ForceSetFilm");
			for (int i = 0; i < films.Length; i++)
			{
				films[i].SetActive(false);
			}
			if (currentSoundID != -1)
			{
				DRATEREX.Town.Core.LocalSceneManager.Instance.SoundPlayer.Stop(currentSoundID);
			}
			if (effect)
			{
				effect.Stop();
			}
			if (isQuitingScene)
			{
				return;
			}
			Color color = darkArea.color;
			color.a = 0f;
			darkArea.DOKill(false);
			darkArea.DOColor(color, 0.5f).OnComplete(() => { darkArea.enabled = false; });
		}

		private void OnDestroy()
		{
			isQuitingScene = true;
			darkArea.DOKill(false);
			CancelInvoke("ForceSetFilm");
		}
	}
}
