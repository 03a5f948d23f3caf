/*
 * Keeps a list of renderers sorting as one unit around each renderer's stored base order.
 * Initialize first restores every renderer's order from its SortedRendererData. It then rebuilds
 * the lookups of base orders, split into SVG and normal renderers, and picks the lowest and
 * highest base as bottom and top. SetSortingLayerAndRelativeSortingOrder moves every tracked
 * renderer, and the optional SortingGroup, onto one layer at base plus offset plus shift. It then
 * raises OnControllerUpdated and returns the highest order set. The top and bottom getters prefer
 * the SortingGroup when one is assigned.
 */
using EasyEditor;
using SVGImporter;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace DRATEREX.Town.Core {

	public class SortedRendererController : MonoBehaviour, IInitializeable {
		public delegate void SortedRendererControllerHandler();
		public event SortedRendererControllerHandler OnControllerUpdated;

		[SerializeField]
		private SortingGroup sortingGroup;

		[SerializeField]
		private List<Renderer> renderers;
		public List<Renderer> Renderers {
			get { return renderers; }
		}

		private Renderer bottomRenderer;
		private Renderer topRenderer;

		/// <summary>
		/// This value is added to every order set after SetSortingOrderShift, and only takes effect
		/// on the next layer and order call.
		/// </summary>
		private int sortingOrderShift;


		/// <summary>
		/// Maps each renderer to its base order. Only RefreshRenderersData fills it, so it is empty
		/// until Initialize runs.
		/// </summary>
		private Dictionary<Renderer, int> normalRenderersLookUp = new Dictionary<Renderer, int>();
		private Dictionary<SVGRenderer, int> svgRenderersLookUp = new Dictionary<SVGRenderer, int>();


		public void Initialize() {
			// Restoring first matters because Refresh reads each renderer's current order as its
			// base. Without it, an order already offset by an earlier call would be stored as the
			// new base.
			RestoreRenderersToBaseData();
			RefreshRenderersData();
		}

        private void OnDestroy() {
			// Drops all subscribers, so the event holds no references after destruction.
			OnControllerUpdated = null;
		}

        private void RaiseOnControllerUpdated() {
			if(OnControllerUpdated != null) {
				OnControllerUpdated();
			}
		}

		public void ToggleRenderers(bool on) {

			// Only renderers tracked since the last refresh are toggled.
			foreach(KeyValuePair<Renderer, int> item in normalRenderersLookUp) {
				item.Key.enabled = on;
			}
			foreach(KeyValuePair<SVGRenderer, int> item in svgRenderersLookUp) {
				item.Key.enabled = on;
			}
		}

		public int GetTopSortingLayerValue() {
			int sortingLayer = 0;

			// When a SortingGroup is assigned, its layer serves as both top and bottom.
			if(sortingGroup != null) {
				sortingLayer = SortingLayer.GetLayerValueFromID(sortingGroup.sortingLayerID);
			} else if(topRenderer != null) {
				sortingLayer = SortingLayer.GetLayerValueFromID(topRenderer.sortingLayerID);
			} else {
				Debug.LogError("SortedRendererController: can't get top layer, topRenderer is null, probebly "+gameObject.name+" is not initialized!");
			}
			
			return sortingLayer;
		}

		public int GetTopOrderInLayer() {
			int orderInLayer = 0;

			if(sortingGroup != null) {
				orderInLayer = sortingGroup.sortingOrder;
			} else if(topRenderer != null) {
				orderInLayer = topRenderer.sortingOrder;
			} else {
				Debug.LogError("SortedRendererController: can't get top order, topRenderer is null, probebly "+gameObject.name+" is not initialized!");
			}
			
			return orderInLayer;
		}

		public int GetBottomSortingLayerValue() {
			int sortingLayer = 0;

			if(sortingGroup != null) {
				sortingLayer = SortingLayer.GetLayerValueFromID(sortingGroup.sortingLayerID);
			} else if(bottomRenderer != null) {
				sortingLayer = SortingLayer.GetLayerValueFromID(bottomRenderer.sortingLayerID);
			} else {
				Debug.LogError("SortedRendererController: can't get bottom layer, bottomRenderer is null, probebly "+gameObject.name+" is not initialized!");
			}
			
			return sortingLayer;
		}

		public int GetBottomOrderInLayer() {
			int orderInLayer = 0;

			if(sortingGroup != null) {
				orderInLayer = sortingGroup.sortingOrder;
			} else if(bottomRenderer != null) {
				orderInLayer = bottomRenderer.sortingOrder;
			} else {
				Debug.LogError("SortedRendererController: can't get buttom order, bottomRenderer is null, probebly "+gameObject.name+" is not initialized!");
			}
			
			return orderInLayer;
		}

		public void SetSortingOrderShift(int sortingOrderShift) {
			this.sortingOrderShift = sortingOrderShift;
		}

		public int SetSortingLayerAndRelativeSortingOrder(int sortingLayerValue, int sortingOrder) {

			// The layer value is used as an index into SortingLayer.layers, and a value outside
			// that array throws.
			return SetSortingLayerIDAndRelativeSortingOrder(SortingLayer.layers[sortingLayerValue].id,  sortingOrder);
		}

		public void UpdateBaseSortingOrder(Renderer renderer, SortedRendererData baseData) {
			// Only renderers already tracked are updated. The new base reaches the renderer on the
			// next layer and order call.
			if(normalRenderersLookUp.ContainsKey(renderer)) {
				normalRenderersLookUp[renderer] = baseData.BaseSortingOrder;
			}
		}

		public void UpdateBaseSortingOrder(SVGRenderer renderer, SortedRendererData baseData) {
				if(svgRenderersLookUp.ContainsKey(renderer)) {
					svgRenderersLookUp[renderer] = baseData.BaseSortingOrder;
				}
		}


		private int SetSortingLayerIDAndRelativeSortingOrder(int sortingLayerID, int sortingOrder) {
			// This stays int.MinValue and is returned as such when no renderers are tracked.
			int sortingOrderMax = int.MinValue;
			
			foreach(KeyValuePair<Renderer, int> item in normalRenderersLookUp) {
				Renderer renderer = item.Key;
				RecordObjectSortingOrder(renderer);

				renderer.sortingLayerID = sortingLayerID;
				// Example: base 5, offset 24430 and shift 0 give order 24435.
				renderer.sortingOrder = item.Value + sortingOrder + sortingOrderShift;
				if(renderer.sortingOrder > sortingOrderMax) {
					sortingOrderMax = renderer.sortingOrder;
				}
			}

			foreach(KeyValuePair<SVGRenderer, int> item in svgRenderersLookUp) {
				SVGRenderer renderer = item.Key;
				RecordObjectSortingOrder(renderer);

				renderer.sortingLayerID = sortingLayerID;
				renderer.sortingOrder = item.Value + sortingOrder + sortingOrderShift;
				if(renderer.sortingOrder > sortingOrderMax) {
					sortingOrderMax = renderer.sortingOrder;
				}
			}

			if(sortingGroup != null) {
				sortingGroup.sortingLayerID = sortingLayerID;
				// The group gets the offset and shift without any base order.
				sortingGroup.sortingOrder = sortingOrder + sortingOrderShift;
			}

			RaiseOnControllerUpdated();

			return sortingOrderMax;
		}
		
		private void RecordObjectSortingOrder(Object objectToUndo) {
		}

		[Inspector]
		void RefreshRenderersData() {
			svgRenderersLookUp.Clear();
			normalRenderersLookUp.Clear();

			int minBaseSortingOrder = int.MaxValue;
			int maxBaseSortingOrder = int.MinValue;

			bottomRenderer = null;
			topRenderer = null;

			// A renderer listed twice makes Dictionary.Add throw.
			for(int i = 0; i < renderers.Count; i++) {
				Renderer renderer = renderers[i];
				SVGRenderer svgRenderer = renderer.GetComponent<SVGRenderer>();
				SortedRendererData baseData = renderer.GetComponent<SortedRendererData>();
				
				if(baseData == null) {
					baseData = renderer.gameObject.AddComponent<SortedRendererData>();
					Debug.Log("Adding SortedRendererData to "+renderer.name);
				}

				RecordObjectSortingOrder(baseData);

				// The BaseSortingOrder setter and getter cancel the level shift, so the lookup
				// receives the renderer's current order.
				baseData.BaseSortingOrder = renderer.sortingOrder;
				// Strict comparisons keep the first renderer on ties, and a single renderer is
				// both bottom and top.
				if(minBaseSortingOrder > baseData.BaseSortingOrder) {
					bottomRenderer = renderer;
					minBaseSortingOrder = baseData.BaseSortingOrder;
				}
				if(maxBaseSortingOrder < baseData.BaseSortingOrder) {
					topRenderer = renderer;
					maxBaseSortingOrder = baseData.BaseSortingOrder;
				}

				if(svgRenderer != null) {
					svgRenderersLookUp.Add(svgRenderer, baseData.BaseSortingOrder);
				} else {
					normalRenderersLookUp.Add(renderer, baseData.BaseSortingOrder);
				}
			}
		}

		[Inspector]
		void RestoreRenderersToBaseData() {
			for(int i = 0; i < renderers.Count; i++) {
				Renderer renderer = renderers[i];
				SVGRenderer svgRenderer = renderer.GetComponent<SVGRenderer>();
				SortedRendererData baseData = renderer.GetComponent<SortedRendererData>();

				// A newly added component leaves the renderer's order as it is. In Initialize, the
				// refresh that follows records that order.
				if(baseData == null) {
					baseData = renderer.gameObject.AddComponent<SortedRendererData>();
					Debug.Log("SortedRendererData is missing on "+renderer.name);
				} else {
					if(svgRenderer != null) {
						RecordObjectSortingOrder(svgRenderer);
						svgRenderer.sortingOrder = baseData.BaseSortingOrder;
					} else {
						RecordObjectSortingOrder(renderer);
						renderer.sortingOrder = baseData.BaseSortingOrder;
					}
				}
			}
		}


		
	}

}
