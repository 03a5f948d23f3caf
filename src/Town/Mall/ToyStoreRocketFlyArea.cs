/*
 * Tests a point by asking SortedRaycaster for a ToyStoreRocketFlyArea hit there, discarding the
 * areas found.
 */
using DRATEREX.Town.Core;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class ToyStoreRocketFlyArea : MonoBehaviour
	{
		public bool IsInFlyArea(Vector3 position)
		{
			List<ToyStoreRocketFlyArea> areas;
			return SortedRaycaster.RaycastForwardUnsorted(position, -1, out areas);
		}
	}
}
