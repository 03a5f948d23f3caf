/*
 * Keeps docked animals in one centred row, 6 units apart, in the order of animalList. A new animal
 * is inserted by its world x among those present, and every other animal slides to its new slot; a
 * removal closes the gap the same way. The dock supplies the row's Y offset and the child offset
 * through the setters, and GetTargetPosition combines them. When an animal is force-placed, the
 * order stored by SaveAnimalDockPosition sorts the list. Repositioning does nothing before the
 * scene has initialized or once destruction has begun.
 */
namespace DRATEREX.Town.Core {
	using DPCommon;
	using DG.Tweening;
	using System.Collections.Generic;
	using UnityEngine;

	public class AnimalDockArea : ActionAreaAttach {
		[SerializeField]
		private Transform itemParent;

		private const float animalWidth = 6f;
		private bool isInitialized;
		/// <summary>
		/// Set first in OnDestroy; ResetAnimalPosition returns early once it is set.
		/// </summary>
		private bool isDestorying;
		private List<ItemDraggable> animalList;
		private float animalHideOffsetY;
		private float childAnimalOffset;

		public List<ItemDraggable> AnimalList {
			get {
				return animalList;
			}
		}

		public float AreaWidth {
			get {
				// Six units per animal, so an empty dock is 0 wide. animalList is only created in
				// Initialize.
				return animalWidth * animalList.Count;
			}
		}

		public override void Initialize() {
			base.Initialize();
			LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
			animalList = new List<ItemDraggable>();
		}

		public void SetAnimalOffsetY(float offsetY) {
			animalHideOffsetY = offsetY;
		}

		public void SetChildAnimalOffset(float offset) {
			childAnimalOffset = offset;
		}

		private void OnSceneInitialized() {
			LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
			isInitialized = true;
			ResetAnimalPosition(null, false);
		}

		protected override void OnDestroy() {
			isDestorying = true;
			// Each animal is made active again and its tweens are killed before the base cleanup
			// runs.
			foreach (SaveableObject possessed in PossessedObjects) {
				Animal animal = possessed as Animal;
				if (animal != null) {
					animal.ToggleObject(ObjectState.Active, true);
					animal.transform.DOKill();
				}
			}
			base.OnDestroy();
		}

		public override bool ForceTriggerAction(ItemDraggable item, Vector2? desiredPosition) {
			bool result = base.ForceTriggerAction(item, desiredPosition);
			if (result) {
				// After a successful forced placement, the list is sorted by saved order and
				// snapped into place without tweens.
				ApplySavedPositionOrder();
			}
			return result;
		}

		protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null) {
			Transform itemTransform = itemDraggable.transform;
			itemTransform.SetParent(itemParent);
			itemTransform.localRotation = Quaternion.identity;
			// InsertAnimal must run before GetTargetPosition, because the target depends on the
			// new list count and the item's index.
			int position = InsertAnimal(itemDraggable);
			Vector3 desiredLocalPosition = GetTargetPosition(itemDraggable, position);
			if (useTween) {
				itemDraggable.ToggleObject(ObjectState.InActive, true);
				itemTransform.DOLocalMove(desiredLocalPosition, 0.5f).OnComplete(() => {
					OnItemPositioned(itemDraggable);
					itemDraggable.ToggleObject(ObjectState.Active, true);
				});
				// The moving item is passed in so that ResetAnimalPosition skips it and its
				// DOLocalMove is not completed early.
				ResetAnimalPosition(itemDraggable, useTween);
			} else {
				itemTransform.localPosition = desiredLocalPosition;
				OnItemPositioned(itemDraggable);
			}

			itemDraggable.SetSortingLayerValueAndOrder(SortingLayer.GetLayerValueFromName(SortedRendererStaticValues.SortingLayerDock), 1);
		}

		protected override void OnActionInterrupted(ItemDraggable itemDraggable) {
			base.OnActionInterrupted(itemDraggable);
			AnimalDockable dockable = itemDraggable.GetComponent<AnimalDockable>();
			if (dockable != null) {
				Destroy(dockable);
			}
			itemDraggable.transform.DOKill();
			// The remaining animals tween to their new slots to close the gap.
			animalList.Remove(itemDraggable);
			ResetAnimalPosition(null, true);
		}

		public void SaveAnimalDockPosition() {
			if (animalList == null) {
				return;
			}
			for (int i = 0; i < animalList.Count; i++) {
				(animalList[i] as Animal).LastDockPosition = i;
			}
		}

		private void ApplySavedPositionOrder() {
			animalList.Sort(SortBySavedOrder);
			ResetAnimalPosition(null, false);
		}

		/// <summary>
		/// Sorts ascending by lastDockPosition from each animal's save data; ties return 0, and
		/// List.Sort is not stable, so equal values may swap.
		/// </summary>
		private int SortBySavedOrder(ItemDraggable a, ItemDraggable b) {
			int lastDockPosA = ((a.GetSaveData() as AnimalSaveData).lastDockPosition);
			int lastDockPosB = ((b.GetSaveData() as AnimalSaveData).lastDockPosition);
			if (lastDockPosA > lastDockPosB) {
				return 1;
			}
			if (lastDockPosA < lastDockPosB) {
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Inserts before the first listed animal with a greater world x, or appends. For example,
		/// with animals at x -6, 0 and 6, a new one at 2 goes to index 2. Outside play mode it
		/// returns -1 and adds nothing.
		/// </summary>
		private int InsertAnimal(ItemDraggable itemDraggable) {
			int insertPosition = -1;
			if (!Application.isPlaying) {
				return insertPosition;
			}
			for (int i = 0; i < animalList.Count; i++) {
				Vector3 loopItemPosition = animalList[i].transform.position;
				if (loopItemPosition.x > itemDraggable.transform.position.x) {
					animalList.Insert(i, itemDraggable);
					insertPosition = i;
					break;
				}
			}
			if (insertPosition == -1) {
				insertPosition = animalList.Count;
				animalList.Add(itemDraggable);
			}
			return insertPosition;
		}

		private void ResetAnimalPosition(ItemDraggable itemDraggable, bool useTween) {
			if (!isInitialized || isDestorying) {
				return;
			}
			for (int i = 0; i < animalList.Count; i++) {
				if (animalList[i] != itemDraggable) {
					// Finishes any running tween before reading the new slot.
					animalList[i].transform.DOComplete(true);
					Vector3 targetPosition = GetTargetPosition(animalList[i], i);
					if (useTween) {
						animalList[i].transform.DOLocalMoveX(targetPosition.x, 0.5f);
					} else {
						Vector3 itemPosition = animalList[i].transform.localPosition;
						itemPosition.x = targetPosition.x;
						animalList[i].transform.localPosition = itemPosition;
					}
				}
			}
		}

		private Vector3 GetTargetPosition(ItemDraggable itemDraggable, int animalIndex) {
			Vector3 targetPosition = Vector3.zero;
			targetPosition.y = animalHideOffsetY + (((itemDraggable as Animal).AnimalVisual.IsChild) ? childAnimalOffset : 0f);
			// Even count: 4 animals get x -9, -3, 3, 9. Odd count: 3 get -6, 0, 6. Either way the
			// row is centred on 0.
			if (animalList.Count % 2 == 0) {
				int halfItemsCount = animalList.Count / 2;
				targetPosition.x = animalWidth * (animalIndex - halfItemsCount + 0.5f);
			} else {
				int halfItemsCount = (animalList.Count - 1) / 2;
				targetPosition.x = animalWidth * (animalIndex - halfItemsCount);
			}
			return targetPosition;
		}
	}
}
