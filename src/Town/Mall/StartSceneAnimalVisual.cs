/*
 * Dresses a start-scene animal by assigning SVG assets from Core.AnimalPartsManager to its body,
 * hair, face and costume renderers. The serialized animal, costume, face and hair selections are
 * the state. Each setter stores its value and then refreshes only the renderers that depend on it.
 * Initialize and Unity's editor OnValidate callback both rebuild every part, but only once an
 * AnimalPartsManager instance exists.
 */
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class StartSceneAnimalVisual : MonoBehaviour , DRATEREX.Town.Core.IInitializeable
	{
		[SerializeField]
		private Core.AnimalType animalType;

		[SerializeField]
		private Core.AnimalCostumeType costumeType;

		[SerializeField]
		private Core.AnimalFaceType faceType;
		[SerializeField]
		private Core.AnimalHairType hairType;

		[SerializeField]
		private SVGRenderer head;

		[SerializeField]
		private SVGRenderer hairFront;

		[SerializeField]
		private SVGRenderer hairBack;

		[SerializeField]
		private SVGRenderer body;

		[SerializeField]
		private SVGRenderer face;


		[SerializeField]
		private SVGRenderer handLeft;

		[SerializeField]
		private SVGRenderer handRight;

		[SerializeField]
		private SVGRenderer legLeft;

		[SerializeField]
		private SVGRenderer legRight;

		[SerializeField]
		private SVGRenderer clothBody;

		[SerializeField]
		private SVGRenderer clothHandLeft;

		[SerializeField]
		private SVGRenderer clothHandRight;

		[SerializeField]
		private SVGRenderer clothLegLeft;

		[SerializeField]
		private SVGRenderer clothLegRight;

		[SerializeField]
		private StartSceneAnimalLimpManager limpManager;

		public void Initialize()
		{
			// Reuses the validation path so the runtime rebuild matches what the inspector shows.
			OnValidate();
		}

		private void OnValidate()
		{
			// OnValidate can run in the editor before the manager singleton exists; without this
			// guard the lookups through Instance would dereference null.
			if( Core.AnimalPartsManager.Instance != null )
			{
				UpdateBodyParts();
				UpdateCostumeParts();
			}
		}

		public void SetAnimalType( Core.AnimalType animalType )
		{
			this.animalType = animalType;

			// Only the body side is rebuilt; the costume renderers keep their current assets.
			UpdateBodyParts();
		}

		public Core.AnimalType GetAnimalType()
		{
			return animalType;
		}

		public void SetCostumeType( Core.AnimalCostumeType costumeType )
		{
			this.costumeType = costumeType;

			UpdateCostumeParts();
		}

		public Core.AnimalCostumeType GetCostumeType()
		{
			return costumeType;
		}

		public void SetFace( Core.AnimalFaceType faceType )
		{
			this.faceType = faceType;

			// Face assets are looked up per animal type, so the face must be reassigned whenever
			// animalType changes, which UpdateBodyParts does.
			face.vectorGraphics = Core.AnimalPartsManager.GetSVG( animalType ).GetFace( this.faceType );
		}

		public void SetHair( Core.AnimalHairType type )
		{
			// Default resolves to the current animal's own default hair, so switching animal type
			// while the stored hairType is Default changes the hair as well.
			type = ( type == Core.AnimalHairType.Default ) ? Core.AnimalPartsManager.GetSVG( animalType ).DefaultHairType : type;
			Core.AnimalHairData data = Core.AnimalPartsManager.Instance.GetHairData( type );
			// An unknown hair type leaves the renderers and their colours unchanged.
			if( data != null )
			{
				hairFront.vectorGraphics = data.FrontHairSVG;
				hairBack.vectorGraphics = data.BackHairSVG;

				// Both layers share one colour taken from the hair data's default colour type,
				// which replaces any colour set earlier through SetHairPartsColor.
				Color hairPartsColor = Core.AnimalPartsManager.GetHairColor( data.DefaultColor );
				hairFront.color = hairPartsColor;
				hairBack.color = hairPartsColor;
			}
		}

		/// <summary>
		/// Recolours both hair layers without changing their assets; a later SetHair call,
		/// including the one inside UpdateBodyParts, resets the colour to the hair's default.
		/// </summary>
		public void SetHairPartsColor( Core.AnimalHairColorType color )
		{
			Color hairPartsColor = Core.AnimalPartsManager.GetHairColor( color );
			if( hairFront != null )
			{
				hairFront.color = hairPartsColor;
			}

			if( hairBack != null )
			{
				hairBack.color = hairPartsColor;
			}
		}

		private void UpdateBodyParts()
		{
			Core.AnimalSVGs animalSVGs = Core.AnimalPartsManager.GetSVG( animalType );
			head.vectorGraphics = animalSVGs.GetBodyPart( Core.AnimalPartType.Head );

			// Assigns the animal's default hair first; the SetHair call at the end of this method
			// replaces it with the stored hairType whenever that resolves to data.
			Core.AnimalHairData data = Core.AnimalPartsManager.Instance.GetHairData( animalSVGs.DefaultHairType );
			if( data != null )
			{
				hairFront.vectorGraphics = data.FrontHairSVG;
				hairBack.vectorGraphics = data.BackHairSVG;
			}

			body.vectorGraphics = animalSVGs.GetBodyPart( Core.AnimalPartType.Body );

			// The left and right limbs use the same asset for each side.
			handLeft.vectorGraphics = animalSVGs.GetBodyPart( Core.AnimalPartType.Arm );
			handRight.vectorGraphics = animalSVGs.GetBodyPart( Core.AnimalPartType.Arm );

			legLeft.vectorGraphics = animalSVGs.GetBodyPart( Core.AnimalPartType.Leg );
			legRight.vectorGraphics = animalSVGs.GetBodyPart( Core.AnimalPartType.Leg );

			// Passes the animal's IsChild flag to the limb manager's SetSize.
			limpManager.SetSize( animalSVGs.IsChild );

			// Face and hair are applied last because both lookups depend on animalType, which may
			// have just changed.
			SetFace( faceType );
			SetHair( hairType );
		}

		private void UpdateCostumeParts()
		{
			// Costume assets depend only on costumeType, not on animalType, so this runs
			// separately from UpdateBodyParts.
			Core.AnimalCostume animalCostume = Core.AnimalPartsManager.GetCostume( costumeType );
			clothBody.vectorGraphics = animalCostume.GetBodyPart( Core.AnimalPartType.Body );

			clothHandLeft.vectorGraphics = animalCostume.GetBodyPart( Core.AnimalPartType.Arm );
			clothHandRight.vectorGraphics = animalCostume.GetBodyPart( Core.AnimalPartType.Arm );

			clothLegLeft.vectorGraphics = animalCostume.GetBodyPart( Core.AnimalPartType.Leg );
			clothLegRight.vectorGraphics = animalCostume.GetBodyPart( Core.AnimalPartType.Leg );
		}
	}
}
