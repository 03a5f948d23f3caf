/*
 * Restarts a small random set of one-shot star animations on a repeating timer, choosing each new
 * set so it shares no star with the previous one. Initialize caps the set size, makes each
 * animator play once and starts the timer. OnEnable and OnDisable restart or cancel the timer only
 * after Initialize has run. playingStarIndexList holds the current set, filled with -1
 * placeholders after a reset.
 */
using UnityEngine;
using System.Collections.Generic;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	public class ToyStoreStageStars : MonoBehaviour, IInitializeable
	{
		[SerializeField]
		private StreetSVGAnimator[] stars;

		[SerializeField]
		private int playAnimationStarCount = 2;

		[SerializeField]
		private float changeStarsInterval = 2f;

		private List<int> playingStarIndexList = new List<int>();

		private bool initialzied = false;

		public void Initialize()
		{
			if (!Application.isPlaying)
				return;
			
			// Capping at half the star count leaves enough unused stars for UpdateRandomIndexTable
			// to find a disjoint set; for example, 5 stars caps a count of 3 to 5 / 2 = 2, leaving
			// 3 candidates.
			if (playAnimationStarCount > stars.Length / 2)
			{
				playAnimationStarCount = stars.Length / 2;
			}

			for (int i = 0; i < stars.Length; i++)
			{
				stars[i].wrapMode = DRATEREX.Town.Core.WrapMode.ONCE;
			}

			initialzied = true;
			ResetRandomIndexList();
			StartAnimationLoop();
		}

		void OnEnable()
		{
			if (initialzied)
			{
				// To prevent from the un-normal user operation
				StopAnimationLoop();

				// The cancel just above means only one repeating timer exists after re-enabling.
				StartAnimationLoop();
			}
		}

		void OnDisable()
		{
			if (initialzied)
			{
				StopAnimationLoop();
			}
		}

		private void StartAnimationLoop()
		{
			// The first run comes after one second, then every changeStarsInterval seconds; the
			// method is looked up by its name string.
			InvokeRepeating("PlayStarsAnimation", 1f, changeStarsInterval);
		}

		private void StopAnimationLoop()
		{
			CancelInvoke("PlayStarsAnimation");

			// The -1 placeholders match no star, so the next pick may choose any star.
			ResetRandomIndexList();
		}

		private void PlayStarsAnimation()
		{
			UpdateRandomIndexTable();

			for (int i = 0; i < playingStarIndexList.Count; i++)
			{
				stars[playingStarIndexList[i]].Restart();
			}
		}

		private void ResetRandomIndexList()
		{
			playingStarIndexList.Clear();

			// Fill with invalid index
			for (int i = 0; i < playAnimationStarCount; i++)
			{
				playingStarIndexList.Add(-1);
			}
		}

		private void UpdateRandomIndexTable()
		{
			var newRandomIndexList = new List<int>();
			var newRandomIndex = -1;
			var cnt = 0;
			// Draws random indices until enough are found that are new to this set and absent from
			// the last one; the half cap guarantees at least that many candidates remain, so the
			// loop ends.
			while (cnt < playAnimationStarCount)
			{
				newRandomIndex = Random.Range(0, stars.Length);
				if (newRandomIndexList.Contains(newRandomIndex) == false &&
				     playingStarIndexList.Contains(newRandomIndex) == false)
				{
					// check new index doesn't exist in both newRandomIndexList or playingStarIndexList
					newRandomIndexList.Add(newRandomIndex);
					cnt++;
				}
			}

			playingStarIndexList = newRandomIndexList;
		}
	}
}
