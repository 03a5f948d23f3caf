using UnityEngine;
using DG.Tweening;
using DPCommon;

namespace DRATEREX.Town.Mall
{
	/// <summary>
	/// The draw order starts at -100 and switches once to updatedOrder when this object drops below
	/// changeReference's y. It never switches back.
	/// </summary>
	public class StartSceneAnimalSortingHelper : MonoBehaviour
	{
		[SerializeField] private Transform changeReference;
		[SerializeField] private int updatedOrder;

		private bool updated;

		private void Start()
		{
			// Requires a SortingGroup on this same GameObject.
			GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = -100;
		}

		private void Update()
		{
			// only check y position of animal against reference y position
			// update sorting order when passed
			// we don't go back, so no need to check reverse
			if (updated == false)
			{
				Vector3 curPos = transform.position;
				if (curPos.y < changeReference.position.y)
				{
					UpdateSortingRender();
					updated = true;
				}
			}
		}

		private void UpdateSortingRender()
		{
			GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = updatedOrder;
		}
	}
}
