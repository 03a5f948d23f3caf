using System;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A mouth's drinking, an animal's or a pet's: a full drink held over it is drunk (a cup is
    /// emptied at once, a drink that can't be emptied tips and pours for as long as it stays). The
    /// drink effect plays from the first sip and stops shortly after the last one.
    /// </summary>
    public class MouthDrinking
    {
        /// <summary>
        /// Drinking stops when nothing has been drunk for this long.
        /// </summary>
        private const float DrinkPause = 0.2f;

        private bool isDrinking;
        private float lastSipTime;

        /// <summary>
        /// Drinks from the item if it is a full, unwrapped drink, handing its colour to drink.
        /// </summary>
        public static void DrinkFrom(ItemDraggable item, Action<Color> drink)
        {
            ItemDrinkable drinkable = item as ItemDrinkable;
            if (drinkable == null || drinkable.IsWrapped() || drinkable.IsEmpty) {
                return;
            }
            Color color = drinkable.LiquidColor;
            if (drinkable.IsConsumable) {
                if (drinkable.Consume()) {
                    drink(color);
                }
            } else {
                drinkable.Rotate();
                drink(color);
            }
        }

        /// <summary>
        /// A sip of a drink of this colour; true for the first sip, which starts the effect.
        /// </summary>
        public bool Sip(EffectController drinkEffect, Color color)
        {
            lastSipTime = Time.time;
            if (isDrinking) {
                return false;
            }
            isDrinking = true;
            if (drinkEffect != null) {
                drinkEffect.Play(color);
            }
            return true;
        }

        /// <summary>
        /// Asked every frame: true in the frame drinking stops, which stops the effect.
        /// </summary>
        public bool Stopped(EffectController drinkEffect)
        {
            if (!isDrinking || Time.time - lastSipTime <= DrinkPause) {
                return false;
            }
            isDrinking = false;
            if (drinkEffect != null) {
                drinkEffect.Stop();
            }
            return true;
        }
    }
}
