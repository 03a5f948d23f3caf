using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The effects of a food, with the burst shown when another food is put onto it.
    /// </summary>
    public class ItemFoodVisualEffects : ItemDraggableVisualEffects
    {
        [SerializeField]
        private EffectController combineEffect;

        public void ShowCombineEffect()
        {
            if (combineEffect != null) {
                combineEffect.Play();
            }
        }
    }
}
