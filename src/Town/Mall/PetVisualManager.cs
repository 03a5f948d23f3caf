/*
 * Holds the PetSVGs assets and the necklace graphics, loaded once from the
 * Managers/PetVisualManager resource. The loaded instance is kept in a static field. GetSVG looks
 * up a pet type's PetSVGs through that instance.
 */
using UnityEngine;
using System.Collections.Generic;
using SVGImporter;

namespace DRATEREX.Town.Mall
{
    [CreateAssetMenu(fileName = "PetVisualManager", menuName = "PetVisualManager")]
    public class PetVisualManager : ScriptableObject
    {
        [Header("Bodies")]
        [SerializeField]
        private PetSVGs[] petSVGs;

        [Header("Decorations")]
        [SerializeField]
        private List<SVGAsset> petNecklaces;

        private const string location = "Managers/PetVisualManager";

        private static PetVisualManager instance;
        public static PetVisualManager Instance
        {
            get
            {
                // Loaded on first access. If the load returns null, it is tried again on the next
                // access.
                if (instance == null)
                {
                    instance = ResourceManager.GetObject<PetVisualManager>(location);
                }
                return instance;
            }
        }
        public List<SVGAsset> PetNecklaces
        {
            get
            {
                return petNecklaces;
            }
        }

        public static PetSVGs GetSVG(ItemPetType petType)
        {
            return Instance.GetPetSVGs(petType);
        }

        /// <summary>
        /// A linear search that returns the first asset with a matching type. If none matches, it
        /// logs an error and returns null.
        /// </summary>
        public PetSVGs GetPetSVGs(ItemPetType petType)
        {
            for (int i = 0; i < petSVGs.Length; i++)
            {
                if (petSVGs[i].PetType == petType)
                {
                    return petSVGs[i];
                }
            }
            
            Debug.LogError("You didn't assign pet SVG of type: " + petType.ToString());
            return null;
        }
    }
}
