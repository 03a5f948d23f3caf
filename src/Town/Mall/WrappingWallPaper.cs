using UnityEngine;

namespace DRATEREX.Town.Mall
{
    /// <summary>
    /// Class attached to the top part of the paper svg
    /// </summary>
    public class WrappingWallPaper : MonoBehaviour, Core.ICameraBlocker
    {
        /// <summary>
        /// Set for each roll. The wall manager reads it to learn which roll was touched.
        /// </summary>
        [SerializeField]
        Core.WrapEffectType paperType;

        public Core.WrapEffectType PaperType
        {
            get { return paperType; }
        }
    }
}
