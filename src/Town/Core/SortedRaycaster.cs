/*
 * Finds components of type T at a 2D point by ray casting up to 100 units against a layer mask,
 * either with a zero direction vector, downward or upward. Hits whose collider carries a T fill
 * parallel lists of targets and hits, and the bool result tells whether any were found. Sorted
 * variants first order all raw hits using the IDPRaycastReceiverSortingProxy on each collider:
 * higher sorting layer, then higher order in layer, then lower hit point, then hit point nearer
 * its transform.
 */
using UnityEngine;
using DPCommon;
using System.Collections.Generic;

namespace DRATEREX.Town.Core {

	public class SortedRaycaster {
		
		private const float raycastDistance = 100f;
		
		public static bool RaycastForwardSorted<T>(Vector2 origin, int mask, out List<T> targets, out List<RaycastHit2D> hits) where T : IDPRaycastReceiverSortingProxy {
			return RaycastAllTargets<T>(origin, Vector2.zero, mask, true, out targets, out hits);
		}

		public static bool RaycastForwardSorted<T>(Vector2[] origins, int mask, out List<T> targets, out List<RaycastHit2D> hits) where T : IDPRaycastReceiverSortingProxy {
			return RaycastAllTargets<T>(origins, Vector2.zero, mask, true, out targets, out hits);
		}

		/// <summary>
		/// The hits list is discarded, so only targets are returned.
		/// </summary>
		public static bool RaycastForwardUnsorted<T>(Vector2 origin, int mask, out List<T> targets) {
			List<RaycastHit2D> hits;
			return RaycastAllTargets(origin, Vector2.zero, mask, false, out targets, out hits);
		}

		public static bool RaycastDownSorted<T>(Vector2 origin, int mask, out List<T> targets, out List<RaycastHit2D> hits) where T : IDPRaycastReceiverSortingProxy {
			return RaycastAllTargets<T>(origin, Vector2.down, mask, true, out targets, out hits);		
		}
		public static bool RaycastDownUnsorted<T>(Vector2 origin, int mask, out List<T> targets, out List<RaycastHit2D> hits) {
			return RaycastAllTargets<T>(origin, Vector2.down, mask, false, out targets, out hits);		
		}

		public static bool RaycastUpSorted<T>(Vector2 origin, int mask, out List<T> targets, out List<RaycastHit2D> hits) where T : IDPRaycastReceiverSortingProxy {
			return RaycastAllTargets<T>(origin, Vector2.up, mask, true, out targets, out hits);		
		}

		public static bool RaycastUpUnsorted<T>(Vector2 origin, int mask, out List<T> targets, out List<RaycastHit2D> hits) {
			return RaycastAllTargets<T>(origin, Vector2.up, mask, false, out targets, out hits);		
		}

		private static bool RaycastAllTargets<T>(Vector2 origin, Vector2 direction, int mask, bool sortedHits, out List<T> targets, out List<RaycastHit2D> hits) {

			targets = new List<T>();
			hits = new List<RaycastHit2D>();

			// The mask filters the cast and T is checked afterwards, so sorting covers every
			// masked hit, including hits dropped later.
			List<RaycastHit2D> allHits = new List<RaycastHit2D>(Physics2D.RaycastAll(origin, direction, raycastDistance, mask));
			if(sortedHits) allHits.Sort((RaycastHit2D a, RaycastHit2D b)=>SortRaycastHit2D(a,b));


			// targets[i] and hits[i] describe the same hit, since both are added together.
			for(int i = 0; i < allHits.Count; i++) {
				RaycastHit2D item = allHits[i];
				if(item.collider != null) {
					T target = item.collider.GetComponent<T>();
					if(target != null) {
						targets.Add(target);
						hits.Add(item);
					}
				}
			}


			return targets.Count > 0;
		}

		/// <summary>
		/// Hits from every origin are pooled before sorting, so a collider reached from several
		/// origins yields its target once per origin. An empty origins array returns false.
		/// </summary>
		private static bool RaycastAllTargets<T>(Vector2[] origins, Vector2 direction, int mask, bool sortedHits, out List<T> targets, out List<RaycastHit2D> hits) {

			targets = new List<T>();
			hits = new List<RaycastHit2D>();

			List<RaycastHit2D> allHits = new List<RaycastHit2D>();
			foreach(Vector2 origin in origins) {
				allHits.AddRange(Physics2D.RaycastAll(origin, direction, raycastDistance, mask));
			}
			if(sortedHits) allHits.Sort((RaycastHit2D a, RaycastHit2D b)=>SortRaycastHit2D(a,b));

			
			foreach(RaycastHit2D item in allHits) {
				if(item.collider != null) {
					T target = item.collider.GetComponent<T>();
					if(target != null) {
						targets.Add(target);
						hits.Add(item);
					}
				}
			}

			return targets.Count > 0;
		}

		// Sorting Proxy Calcuations 
		
		private static int SortRaycastHit2D(RaycastHit2D a, RaycastHit2D b) {
			// This is the comparison for List.Sort, where a negative result puts a first. Example:
			// layer values 3 and 2 give -1, so the higher layer comes first. If either collider
			// lacks a proxy, the pair counts as equal and an error is logged.
			IDPRaycastReceiverSortingProxy proxyA;
			if(!GetSortingProxy(a, out proxyA)) {
				return 0;
			}
			
			IDPRaycastReceiverSortingProxy proxyB;
			if(!GetSortingProxy(b, out proxyB)) {
				return 0;
			}
			
			if(proxyA.GetSortingLayerValue() > proxyB.GetSortingLayerValue()) {
				return -1;
			} else {
				if(proxyA.GetSortingLayerValue() == proxyB.GetSortingLayerValue()) {
					if(proxyA.GetOrderInLayer() > proxyB.GetOrderInLayer()) {
						return -1;
					} 

					else if(proxyA.GetOrderInLayer() == proxyB.GetOrderInLayer()) {
						// With the same layer and order, the hit height decides, and then the
						// distance to each hit's transform.
						return SortRaycastHit2DByLowestFirst(a, b);
					}

					else {
						return 1;
					}

				} else {
					return 1;
				}
			}
		}

		private static int SortRaycastHit2DByLowestFirst(RaycastHit2D a, RaycastHit2D b) {
			// Example: a at y 1.0 and b at y 2.0 gives -1, so the lower hit comes first.
			if(a.point.y > b.point.y) {
				return 1;
			} else if(a.point.y == b.point.y) {
				return SortRaycastHit2DByPosition(a, b);
			} else {
				return -1;
			}
		}

		private static int SortRaycastHit2DByPosition(RaycastHit2D a, RaycastHit2D b) {
			
			// This is the distance from the hit point to its own transform's position, and the
			// smaller distance sorts first.
			float distanceToA = Vector2.Distance(a.point, a.transform.position);
			float distanceToB = Vector2.Distance(b.point, b.transform.position);

			if(distanceToA > distanceToB) {
				return 1;
			} else if(distanceToA == distanceToB) {
				return 0;
			} else {
				return -1;
			}
		}

		// Sorting Proxy Calcuations 

		private static bool GetSortingProxy(RaycastHit2D rayHit2D, out IDPRaycastReceiverSortingProxy proxy) {
			// The proxy is looked up on the collider, not on T, so sorting depends on the collider
			// carrying one whatever T is.
			proxy = rayHit2D.collider.GetComponent<IDPRaycastReceiverSortingProxy>();

			if(proxy == null) {
				Debug.LogError("Sorted Raycaster: "+rayHit2D.collider.gameObject.name+" doesn't implement IDPRaycastReceiverSortingProxy.");
				return false;
			}
			return true;
		}
		
	}

}
