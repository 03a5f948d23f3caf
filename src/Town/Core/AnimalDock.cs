/*
 * Runs a dock of animals that rises and falls with the camera. A button toggles it: the camera
 * moves, each docked animal tweens up or down in a stagger, and once open an auto-close timer
 * lowers the dock after ten seconds without scrolling. A touch on the dock starts a horizontal
 * drag of the dock area, which is followed through global touch events until release; the area is
 * then tweened back inside its borders. isAnimating blocks toggling until the camera's completion
 * callback runs, and that callback activates the area and starts the timer. The saved scroll
 * position is restored after the scene initializes and is clamped to the same borders.
 */
namespace DRATEREX.Town.Core {
	using DPCommon;
	using DG.Tweening;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class AnimalDock : SaveableObjectStatic, ICameraBlocker {
		[SerializeField]
		private CameraController cameraController;
		[SerializeField]
		private Camera targetCamera;
		[SerializeField]
		private SoundPlayer soundPlayer;
		[SerializeField]
		private AnimalDockArea animalDockArea;
		[SerializeField]
		private AnimalDockButton animalDockButton;

		/// <summary>
		/// Local Y that animals are parked at while hidden, both at scene start and when the dock
		/// closes.
		/// </summary>
		private const float animalHidePosY = -8f;
		private const float risingDuration = 0.7f;
		/// <summary>
		/// How far in world units the area can be dragged past a border before dragging stops
		/// moving it; see GetRatio.
		/// </summary>
		private const float maxScrollOffset = 10f;
		/// <summary>
		/// Seconds of inactivity before an open dock closes itself; every drag step and every
		/// opening restart the countdown.
		/// </summary>
		private const float autoCloseDelay = 10f;
		/// <summary>
		/// Extra Y given to child animals so they sit higher; the same value is passed to the area
		/// for its own placement.
		/// </summary>
		private const float childAnimalOffset = 0.7f;

		private bool isOpen;
		private bool isAnimating;
		private bool isTouched;
		private float leftBorder;
		private float rightBorder;
		/// <summary>
		/// World width of the camera view, measured once in Initialize and compared with the area
		/// width to find how far the row overhangs the screen.
		/// </summary>
		private float cameraHorizontalWidth;
		private List<Tweener> animalTweenList = new List<Tweener>();
		private Vector3 touchingPosition;
		/// <summary>
		/// Handle of the pending auto-close call; it is cancelled before each reschedule, so at
		/// most one is pending.
		/// </summary>
		private IEnumerator dockGoDownInvoke;
		private Tweener dockScrollBackTween;
		/// <summary>
		/// -1 means no finger owns a drag; otherwise only that finger's events move the area.
		/// </summary>
		private int touchFingerId = -1;
		private DPRaycastReceiver dpRaycastReceiver;

		public override void Initialize() {
			base.Initialize();

			// Distance in world x between viewport corners (0,0) and (1,1); later changes to the
			// camera size are not picked up.
			cameraHorizontalWidth = targetCamera.ViewportToWorldPoint(Vector2.one).x - targetCamera.ViewportToWorldPoint(Vector2.zero).x;
			dpRaycastReceiver = GetComponent<DPRaycastReceiver>();
			dpRaycastReceiver.OnTouch += OnTouch;
			animalDockButton.Initialize();
			animalDockButton.OnButtonTouch += ToggleAnimalDock;

			// Hiding animals and restoring the scroll wait for the scene's initialized event; the
			// handler unsubscribes itself, so it runs once.
			LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
			animalDockArea.SetChildAnimalOffset(childAnimalOffset);
			ToggleObject(ObjectState.InActive, true);
		}

		private void OnSceneInitialized() {
			LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
			
			// Every possessed animal starts hidden at Y -8, matching the closed state.
			foreach (SaveableObject animal in animalDockArea.PossessedObjects) {
				Vector3 animalPosition = animal.transform.localPosition;
				animalPosition.y = animalHidePosY;
				animal.transform.localPosition = animalPosition;
			}
			if (Application.isPlaying) {
				if (SaveData != null) {
					DockData savedData = SaveData as DockData;
					if (savedData != null) {
						// A saved position equal to Vector3.zero counts as nothing saved and
						// leaves the area where it is.
						if (savedData.Position != default(Vector3)) {
							Vector2 areaPosition = animalDockArea.transform.localPosition;
							areaPosition.x = savedData.Position.x;
							// Clamp: five animals make a 30-wide area; with a 20-wide camera the
							// limit is ±5, so a saved x of 8 becomes 5. A row that fits on screen
							// is centred at 0.
							if (animalDockArea.AreaWidth > cameraHorizontalWidth) {
								float maxAreaPositionX = (animalDockArea.AreaWidth - cameraHorizontalWidth) / 2f;
								if (areaPosition.x > maxAreaPositionX) {
									areaPosition.x = maxAreaPositionX;
								} else if (areaPosition.x < -maxAreaPositionX) {
									areaPosition.x = -maxAreaPositionX;
								}
							} else {
								areaPosition.x = 0f;
							}
							animalDockArea.transform.localPosition = areaPosition;
						}
					}
				}
				animalDockButton.ResetScaleTween();
				soundPlayer.Initialize();
			}
		}

		private void OnDestroy() {
			ClearTween();
			InvokeHelper.CancelInvoke(dockGoDownInvoke);
			dpRaycastReceiver.OnTouch -= OnTouch;
			DPInput.Instance.OnTouching -= OnTouching;
			DPInput.Instance.OnTouchUp -= OnTouchUp;
			animalDockButton.OnButtonTouch -= ToggleAnimalDock;
		}

		/// <summary>
		/// Only a touch that arrives while no finger is tracked starts a drag. Any scroll-back
		/// tween is killed so it does not fight the finger, and the global touch events are
		/// subscribed for the rest of the gesture; they are removed on touch up, on closing or in
		/// OnDestroy.
		/// </summary>
		public void OnTouch(DPRaycastHit touch) {
			if (isTouched == false && touchFingerId == -1) {
				isTouched = true;
				if (dockScrollBackTween != null) {
					dockScrollBackTween.Kill();
				}
				touchFingerId = touch.touch.fingerId;

				DPInput.Instance.OnTouching += OnTouching;
				DPInput.Instance.OnTouchUp += OnTouchUp;
				touchingPosition = touch.worldPosition;
			}
		}

		public void OnTouching(DPTouch touch) {
			if (isTouched && touch.fingerId == touchFingerId) {
				Vector3 lastPosition = touchingPosition;
				touchingPosition = targetCamera.ScreenToWorldPoint(touch.touchPosition);
				// Despite the name, this is the finger's x movement in world units since the last
				// event.
				float movingRatio = touchingPosition.x - lastPosition.x;
				float curDistance = 0f;
				// curDistance is how far the area sits past its border, negative while inside.
				// Example: area 30, camera 20, border 5; at x 7.5 the distance is 2.5, the ratio
				// 0.75, and a 1-unit drag moves the area 0.75. When the row fits on screen the
				// border is 0.
				if (animalDockArea.AreaWidth > cameraHorizontalWidth) {
					Vector3 areaPosition = animalDockArea.transform.localPosition;
					curDistance = Mathf.Abs(areaPosition.x) - (animalDockArea.AreaWidth - cameraHorizontalWidth) / 2f;
				} else {
					curDistance = Mathf.Abs(animalDockArea.transform.localPosition.x);
				}
				float curRatio = GetRatio(curDistance, maxScrollOffset);
				animalDockArea.transform.position += new Vector3(movingRatio * curRatio, 0f, 0f);
				// Each drag step restarts the auto-close countdown.
				ResetGoDownInvoke();
			}
		}

		public void OnTouchUp(DPTouch touch) {
			if (isTouched && touch.fingerId == touchFingerId) {
				isTouched = false;
				touchFingerId = -1;
				DPInput.Instance.OnTouching -= OnTouching;
				DPInput.Instance.OnTouchUp -= OnTouchUp;

				// Stays null when the area is already inside its borders, and then no tween runs.
				float? targetPosX = null;
				float areaOverWidth = animalDockArea.AreaWidth - cameraHorizontalWidth;
				if (areaOverWidth > 0f) {
					// leftBorder is the largest allowed x and rightBorder the smallest.
					leftBorder = areaOverWidth / 2f;
					rightBorder = -leftBorder;
					if (animalDockArea.transform.localPosition.x > leftBorder) {
						targetPosX = leftBorder;
					} else if (animalDockArea.transform.localPosition.x < rightBorder) {
						targetPosX = rightBorder;
					}
				} else {
					// A row narrower than the camera is always recentred.
					targetPosX = 0f;
				}

				if (targetPosX != null) {
					// Kept so that the next touch can kill it.
					dockScrollBackTween = animalDockArea.transform.DOLocalMoveX(targetPosX.Value, 0.5f);
				}
			}
		}

		/// <summary>
		/// Linear falloff: 1 at or inside the border, 0 at maxDistance or beyond, and in between 1
		/// - d/max, e.g. d 4 and max 10 give 0.6.
		/// </summary>
		private float GetRatio(float curDistance, float maxDistance) {
			float curRatio = 1f;
			if (curDistance <= 0f) {
				curRatio = 1f;
			} else if (curDistance >= maxDistance) {
				curRatio = 0f;
			} else {
				curRatio = 1f - curDistance / maxDistance;
			}
			return curRatio;
		}

		protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item) {
			base.OnItemInPositionInOwnedArea(area, item);
			// Every animal placed in the dock gets an AnimalDockable component bound to this dock.
			item.gameObject.AddComponent<AnimalDockable>().Initialize(this);
		}

		/// <summary>
		/// Ignored while the camera is moving. isOpen flips first because MoveAnimals reads it.
		/// Closing also ends any drag in progress and cancels auto-close.
		/// </summary>
		private void ToggleAnimalDock() {
			if (isAnimating == false) {
				isOpen = !isOpen;
				isAnimating = true;
				if (isOpen) {
					animalDockButton.StopScale();
				} else {
					isTouched = false;
					touchFingerId = -1;
					DPInput.Instance.OnTouching -= OnTouching;
					DPInput.Instance.OnTouchUp -= OnTouchUp;
					InvokeHelper.CancelInvoke(dockGoDownInvoke);
				}
				// OnDockRiseAndFallOver is the completion callback and is what clears isAnimating.
				cameraController.CameraDownOrUp(isOpen, risingDuration, OnDockRiseAndFallOver);
				MoveAnimals();

				soundPlayer.Play("AnimalDockButton");
				soundPlayer.Play("AnimalDock");
			}
		}
		private void OnDockRiseAndFallOver() {
			isAnimating = false;
			// The area becomes active only once the dock has fully risen, and inactive only after
			// it has fully fallen.
			ObjectState areaState = isOpen ? ObjectState.Active : ObjectState.InActive;
			animalDockArea.ToggleArea(areaState, true);
			animalDockButton.SwitchSvg(isOpen);
			if (isOpen) {
				// Opening starts the auto-close countdown; closing restarts the button's
				// idle-pulse countdown.
				ResetGoDownInvoke();
			} else {
				animalDockButton.ResetScaleTween();
			}
		}

		private void MoveAnimals() {
			// The area keeps the same offset, so animals placed later land at the current height.
			float offsetY = isOpen ? 0f : animalHidePosY;
			animalDockArea.SetAnimalOffsetY(offsetY);

			List<ItemDraggable> animalList = animalDockArea.AnimalList;
			int animalLength = animalList.Count;
			// Animals rise in a stagger, taking 0.35 s plus 0.1 s per step from the centre. With 5
			// animals the centre is 2, so i = 0 and i = 4 take 0.55 s and i = 2 takes 0.35 s.
			float animalCenterIndex = (animalLength - 1) / 2f;
			for (int i = 0; i < animalLength; i++) {
				ItemDraggable item = animalList[i];
				AnimalDockable dockable = item.GetComponent<AnimalDockable>();
				if (dockable != null) {
					// Ends any touch on the animal. DOComplete(true) then snaps running tweens to
					// their end, with callbacks, so the new tween starts from a settled position.
					dockable.OnTouchFinished();
				}
				item.transform.DOComplete(true);
				// Animals stay inactive while moving; only tweens started on opening reactivate
				// them on completion, so closed animals stay inactive.
				item.ToggleObject(ObjectState.InActive, true);
				int stepsFromCenter = Mathf.FloorToInt(Mathf.Abs(i - animalCenterIndex));
				float childAnimalAdditionalOffset = ((item as Animal).AnimalVisual.IsChild) ? childAnimalOffset : 0f;
				Tweener itemRisingTweener = item.transform.DOLocalMoveY(offsetY + childAnimalAdditionalOffset, (stepsFromCenter * 0.1f) + 0.35f);
				// Tweens are listed so that ClearTween can kill them. Only opening tweens remove
				// themselves when they finish; closing tweens stay in the list.
				animalTweenList.Add(itemRisingTweener);
				if (isOpen) {
					itemRisingTweener.OnComplete(() => OnAnimalMovedOver(itemRisingTweener, item));
				}
			}
		}

		private void OnAnimalMovedOver(Tweener tween, ItemDraggable item) {
			animalTweenList.Remove(tween);
			item.ToggleObject(ObjectState.Active, true);
		}

		/// <summary>
		/// Cancels before rescheduling, so only the latest countdown can fire.
		/// </summary>
		private void ResetGoDownInvoke() {
			InvokeHelper.CancelInvoke(dockGoDownInvoke);
			dockGoDownInvoke = InvokeHelper.Invoke(AnimalDockGoDown, autoCloseDelay);
		}

		/// <summary>
		/// Acts only while open, so a late timer never opens the dock.
		/// </summary>
		private void AnimalDockGoDown() {
			if (isOpen) {
				ToggleAnimalDock();
			}
		}

		public override HierarchyData GetHierarchyData() {
			return new HierarchyData(this, "0");
		}

		/// <summary>
		/// Each animal's order is written to it before the area's local position is stored as the
		/// scroll position.
		/// </summary>
		public override SaveData GetSaveData() {
			animalDockArea.SaveAnimalDockPosition();
			DockData data = new DockData(base.GetSaveData());
			data.Position = animalDockArea.transform.localPosition;
			return data;
		}

		private void ClearTween() {
			TryToKillTween(dockScrollBackTween);
			foreach (Tweener tween in animalTweenList) {
				TryToKillTween(tween);
			}
		}

		private void TryToKillTween(Tweener tweener) {
			if (tweener != null) {
				tweener.Kill();
			}
		}
	}
}
