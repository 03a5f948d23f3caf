/*
 * Shows one background at a time, chosen either by an explicit index or by a random pick that
 * differs from the current one whenever more than one exists.
 */
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class ToyStoreStageBGSwitchHelper : MonoBehaviour 
	{
		[SerializeField]
		private GameObject[] backgrounds;
	
		private int currentIndex;

		public int CurrentIndex { get { return currentIndex; } }

		public void ChangeBackgroundTo(int index)
		{
			currentIndex = index;

			for (int i = 0; i < backgrounds.Length; i++)
			{
				// An index outside the array leaves every background hidden, while currentIndex
				// still stores that index.
				backgrounds[i].SetActive(i == index);
			}
		}

		public void ChangeBackground()
		{
			if (backgrounds.Length > 0)
			{
				ChangeBackgroundTo(GetRandomIndex());
			}
			else
			{
				Debug.LogError("ToyStoreStageBGSwitchHelper: no svg assigned");
			}
		}

		private int GetRandomIndex()
		{
			int newIndex = 0;
			do
			{
				newIndex = Random.Range(0, backgrounds.Length);
			} while (backgrounds.Length > 1 && newIndex == currentIndex);

			return newIndex;
		}
	}
}
