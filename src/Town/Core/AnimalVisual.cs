/*
 * Builds an animal's look from its serialized type, hair, hair colour, costume and face choices.
 * It looks up SVG graphics through AnimalPartsManager and assigns them to each body-part renderer.
 * Each setter stores its value and reapplies only the parts it affects; OnValidate reapplies
 * everything in the editor once the manager exists. In play mode the face runs a timer: a timed
 * face returns to Normal, and Normal schedules a short sleeping-face blink, giving a repeating
 * blink loop.
 */
namespace DRATEREX.Town.Core {
	using SVGImporter;
	using DPCommon;
	using System.Collections;
	using UnityEngine;
	
	public class AnimalVisual : MonoBehaviour {
		[SerializeField]
		private AnimalType animalType = AnimalType.ZenleTix;
		[SerializeField]
		private AnimalHairType hairType;
		[SerializeField]
		private AnimalHairColorType hairColorType;
        //AnimalHairColorType.Default(Using Preset) or other color
		[SerializeField]
		private AnimalCostumeType costumeType;
		[SerializeField]
		private AnimalFaceType faceType;
		
		[SerializeField]
		private SVGRenderer head;
        //head part of AnimalSVGs
		[SerializeField]
		private SVGRenderer frontHair;
		[SerializeField]
		private SVGRenderer backHair;
		[SerializeField]
		private SVGRenderer leftHand;
        //arm type part of AnimalSVGs
		[SerializeField]
		private SVGRenderer rightHand;
        //arm type part of AnimalSVGs
		[SerializeField]
		private SVGRenderer leftLeg;
        //leg type part of AnimalSVGs
		[SerializeField]
		private SVGRenderer rightLeg;
        //leg type part of AnimalSVGs
		[SerializeField]
		private SVGRenderer body;
        //body part of AnimalSVGs
		[SerializeField]
		private SVGRenderer face;
        //face part of AnimalSVGs
		[SerializeField]
		private SVGRenderer leftHandCloth;
        //arm type part of AnimalCostume
		[SerializeField]
		private SVGRenderer rightHandCloth;
        //arm type part of AnimalCostume
		[SerializeField]
		private SVGRenderer leftLegCloth;
        //leg type part of AnimalCostume
		[SerializeField]
		private SVGRenderer rightLegCloth;
        //leg type part of AnimalCostume
		[SerializeField]
		private SVGRenderer bodyCloth;
        //body part of AnimalCostume
		[SerializeField]
		private AnimalLimpManager limpManager;
		[SerializeField]
		private Transform glassAttachPointTransform;
		[SerializeField]
		private Transform hatAttachPointTransform;
		[SerializeField]
		private Transform mouthAttachPointTransform;

		public System.Action<AnimalFaceType> OnFaceTypeChanged;

		private IEnumerator faceInvoke;

		/// <summary>
		/// Runs in the editor whenever values change; skipped until the parts manager instance
		/// exists.
		/// </summary>
		private void OnValidate() {
			if (AnimalPartsManager.Instance != null) {
				SetBodyParts();
				SetHairParts();
				SetHairPartsColor(true);
				SetCostumeParts();
			}
		}

		public void Initialize() {
			SetBodyParts();
			SetHairParts();
			SetHairPartsColor(true);
			SetCostumeParts();
			// Ending on the Normal face starts the blink loop in play mode.
			SetFace(AnimalFaceType.Normal);
		}

		public void SetAnimalType(AnimalType newType) {
			animalType = newType;
			SetBodyParts();
			// The default hair, its height and the hat point above it depend on the type too.
			SetHairParts();
		}

		public AnimalType GetAnimalType() {
			return animalType;
		}

		public void SetCostumeType(AnimalCostumeType newCostumeType) {
			costumeType = newCostumeType;
			SetCostumeParts();
		}

		public void SetHairColor(AnimalHairColorType color, bool instant = false) {
			hairColorType = color;
			SetHairPartsColor(instant);
		}

		public AnimalHairColorType GetHairColor() {
			return hairColorType;
		}

		public void SetHairType(AnimalHairType hairType) {
			this.hairType = hairType;
			SetHairParts();
		}

		public AnimalHairType GetHairType() {
			return hairType;
		}

		public AnimalCostumeType GetAnimalCostumeType() {
			return costumeType;
		}

		public AnimalFaceType GetAnimalFaceType() {
			return faceType;
		}

		public bool IsChild {
			get {
				// Taken from the type's SVG set; the dock uses it to raise child animals.
				return AnimalPartsManager.GetSVG(animalType).IsChild;
			}
		}

		/// <summary>
		/// True only for the twelve listed types; every other type gives false.
		/// </summary>
		public bool IsAnimal {
			get {
				return animalType == AnimalType.AdultCow || animalType == AnimalType.AdultDog || animalType == AnimalType.AdultElephant || animalType == AnimalType.AdultHippo ||
					   animalType == AnimalType.ChildCat || animalType == AnimalType.ChildMonkey || animalType == AnimalType.ChildRaccoon || animalType == AnimalType.ZenleTix ||
					   animalType == AnimalType.GrandparentBear || animalType == AnimalType.GrandparentCat || animalType == AnimalType.GrandparentCow || animalType == AnimalType.GrandparentPig;
			}
		}

		/// <summary>
		/// With time &gt; 0 the face reverts to Normal after that many seconds; otherwise Blink is
		/// scheduled 2 to 4 seconds later. The previous timer is stopped first, so only one is
		/// pending. Blink sets Sleeping for 0.2 s, whose revert to Normal schedules the next blink.
		/// </summary>
		public void SetFace(AnimalFaceType newFaceType, float time = 0f) {
			AnimalSVGs newSvg = AnimalPartsManager.GetSVG(animalType);
			faceType = newFaceType;
			face.vectorGraphics = newSvg.GetFace(faceType);

			if (Application.isPlaying) {
				this.StopIEnumerator(faceInvoke);
				if (time > 0f) {
					faceInvoke = this.Invoke(() => SetFace(AnimalFaceType.Normal), time);
				} else {
					faceInvoke = this.Invoke(() => Blink(), Random.Range(2f, 4f));
				}
			}

			// Listeners are notified on every call, blinks included.
			if (OnFaceTypeChanged != null) {
				OnFaceTypeChanged(faceType);
			}
		}

		public bool IsVisible() {
			// Starts as whether the face renderer exists; if a body is set, the body's Renderer
			// visibility decides instead.
			bool result = (bool) face;
			if (body != null) {
				Renderer bodyRenderer = body.GetComponent<Renderer>();
				result = bodyRenderer.isVisible;
			}

			return result;
		}

		private void Blink() {
			if (faceType == AnimalFaceType.Normal) {
				SetFace(AnimalFaceType.Sleeping, 0.2f);
			}
		}

		private void SetBodyParts() {
			AnimalSVGs svgs = AnimalPartsManager.GetSVG(animalType);

			head.vectorGraphics = svgs.GetBodyPart(AnimalPartType.Head);
			body.vectorGraphics = svgs.GetBodyPart(AnimalPartType.Body);
			leftHand.vectorGraphics = svgs.GetBodyPart(AnimalPartType.Arm);
			rightHand.vectorGraphics = svgs.GetBodyPart(AnimalPartType.Arm);
			leftLeg.vectorGraphics = svgs.GetBodyPart(AnimalPartType.Leg);
			rightLeg.vectorGraphics = svgs.GetBodyPart(AnimalPartType.Leg);
			if (Application.isPlaying) {
				// Attach points move only in play mode; editor validation leaves them where they
				// are.
				glassAttachPointTransform.localPosition = glassAttachPointTransform.localPosition.CopyChangeY(svgs.GlassesOffset);
				hatAttachPointTransform.localPosition = hatAttachPointTransform.localPosition.CopyChangeY(svgs.HatOffset);
				mouthAttachPointTransform.localPosition = mouthAttachPointTransform.localPosition.CopyChangeY(svgs.MouthOffset);
			}
			limpManager.SetSize(svgs.IsChild);
			// Reapplies the current face graphic for the new animal type, leaving its timer running.
			face.vectorGraphics = svgs.GetFace(faceType);
		}

		private void SetHairParts() {
			// Default hair means the hair defined by the animal type.
			AnimalHairType newHairType = hairType != AnimalHairType.Default ? hairType : AnimalPartsManager.GetSVG(animalType).DefaultHairType;
			AnimalHairData newData = AnimalPartsManager.Instance.GetHairData(newHairType);
			// Unknown hair data leaves the current hair graphics unchanged.
			if (newData == null) {
				return;
			}

			backHair.vectorGraphics = newData.BackHairSVG;
			frontHair.vectorGraphics = newData.FrontHairSVG;
			frontHair.transform.localPosition = frontHair.transform.localPosition.CopyChangeY(newData.GetFrontHairHeight(animalType));
			if (Application.isPlaying) {
				// The hat point is set to the type's hat offset plus the hair's hat height. This
				// overwrites the value from SetBodyParts, so SetHairParts must run after it.
				hatAttachPointTransform.localPosition = hatAttachPointTransform.localPosition.CopyChangeY(AnimalPartsManager.GetSVG(animalType).HatOffset +
					newData.GetHatHeight(animalType));
			}
		}

		private void SetHairPartsColor(bool instant) {
			Color newHairColor;
			// The Default colour resolves to the default colour of the hair in use.
			if (hairColorType == AnimalHairColorType.Default) {
				AnimalHairType newHairType = hairType != AnimalHairType.Default ? hairType : AnimalPartsManager.GetSVG(animalType).DefaultHairType;
				AnimalHairData newHairData = AnimalPartsManager.Instance.GetHairData(newHairType);
				newHairColor = AnimalPartsManager.GetHairColor(newHairData.DefaultColor);
			} else {
				newHairColor = AnimalPartsManager.GetHairColor(hairColorType);
			}

			// A non-instant call moves the colour only 5% toward the target, so it must be called
			// repeatedly to arrive; instant sets it fully.
			float lerpPower = !instant ? 0.05f : 1f;
			if (frontHair != null) {
				frontHair.color = Color.Lerp(frontHair.color, newHairColor, lerpPower);
			}

			if (backHair != null) {
				backHair.color = Color.Lerp(backHair.color, newHairColor, lerpPower);
			}
		}

		private void SetCostumeParts() {
			// Both arms share one cloth graphic and both legs another, as in SetBodyParts.
			AnimalCostume newCostume = AnimalPartsManager.GetCostume(costumeType);
			bodyCloth.vectorGraphics = newCostume.GetBodyPart(AnimalPartType.Body);
			leftHandCloth.vectorGraphics = newCostume.GetBodyPart(AnimalPartType.Arm);
			rightHandCloth.vectorGraphics = newCostume.GetBodyPart(AnimalPartType.Arm);
			leftLegCloth.vectorGraphics = newCostume.GetBodyPart(AnimalPartType.Leg);
			rightLegCloth.vectorGraphics = newCostume.GetBodyPart(AnimalPartType.Leg);
		}
	}
}
