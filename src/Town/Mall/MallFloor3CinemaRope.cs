/*
 * Hides the cinema rope barrier once the cinema purchase is owned. This is checked at Initialize
 * in play mode or caught later from the purchase event, and the handler unsubscribes after it has
 * fired.
 */
using UnityEngine;
using UnityEngine.UI;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class MallFloor3CinemaRope : MonoBehaviour, IInitializeable
    {
        public void Initialize()
        {
            if (!Application.isPlaying) return;

            if (IAPManager.Instance.IsItemBought(IAPItemType.MallCinema))
            {
                HideVisual();
            } else
            {
                IAPManager.Instance.OnItemPurchased += OnIAPItemToggled;
            }
        }

        private void OnDestroy()
        {
            // This unsubscribe runs even when the handler was never added or was already removed.
            // Removing an absent delegate from a C# event does nothing.
            IAPManager.Instance.OnItemPurchased -= OnIAPItemToggled;
        }

        private void OnIAPItemToggled(IAPItemType type)
        {
            if (type == IAPItemType.MallCinema)
            {
                IAPManager.Instance.OnItemPurchased -= OnIAPItemToggled;

                HideVisual();
            }
        }

        private void HideVisual()
        {
            gameObject.SetActive(false);
        }
    }
}
