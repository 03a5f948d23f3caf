/*
 * One store object is built from its prefab on first access, or as a bare GameObject if the prefab
 * is missing, and is kept across scene loads. Releasing a tap on the store button flips the
 * window; the window's state is tracked in IsIAPWindowToggled and announced through
 * OnStoreToggled. Ownership and purchases go to BillingStore under a product id derived from the
 * item type.
 */
using System;
using Billing;
using DPCommon;
using DPParentsLock;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The store: its button and window, from the prefab in Resources/IAPManager, and which
    /// unlocks are bought, as the app store's billing answers. A purchase passes the parents'
    /// gate first.
    /// </summary>
    public class IAPManager : MonoBehaviour
    {
        private const string PrefabPath = "IAPManager";

        private static IAPManager instance;

        public event Action<bool> OnStoreToggled;
        public event Action<IAPItemType> OnItemPurchased;

        [SerializeField]
        private GameObject storeButton;

        [SerializeField]
        private GameObject storeWindow;

        public bool IsIAPWindowToggled { get; private set; }

        public static IAPManager Instance {
            get {
                if (instance == null) {
                    GameObject prefab = ResourceManager.GetGameObject(PrefabPath);
                    // The bare fallback has no button or window, so toggling only changes the flag
                    // and raises the event.
                    GameObject store = prefab != null ? Instantiate(prefab) : new GameObject("IAPManager");
                    DontDestroyOnLoad(store);
                    instance = store.GetComponent<IAPManager>() ?? store.AddComponent<IAPManager>();
                }
                return instance;
            }
        }

        private void Awake()
        {
            DPRaycastReceiver receiver = storeButton != null ? storeButton.GetComponent<DPRaycastReceiver>() : null;
            if (receiver != null) {
                // The flag is read at each release, so every tap flips the window.
                receiver.OnTouchAndRelease += hit => ToggleStoreWindow(!IsIAPWindowToggled);
            }
            if (storeWindow != null) {
                storeWindow.SetActive(false);
            }
        }

        public void ToggleStoreButton(bool visible)
        {
            if (storeButton != null) {
                storeButton.SetActive(visible);
            }
            // Hiding the button also closes an open window; showing the button does not reopen it.
            if (!visible && IsIAPWindowToggled) {
                ToggleStoreWindow(false);
            }
        }

        public void ToggleStoreWindow(bool open)
        {
            // The event fires even when the state does not change.
            IsIAPWindowToggled = open;
            if (storeWindow != null) {
                storeWindow.SetActive(open);
            }
            if (OnStoreToggled != null) {
                OnStoreToggled(open);
            }
        }

        public bool IsItemBought(IAPItemType itemType)
        {
            return BillingStore.IsPurchased(ProductId(itemType));
        }

        /// <summary>
        /// Asks the billing for the item once a grown-up passed the gate; bought items are announced.
        /// </summary>
        public void Purchase(IAPItemType itemType)
        {
            DPParentsLockManager.Show(passed => {
                if (passed) {
                    BillingStore.Purchase(ProductId(itemType), paid => {
                        // Nothing is raised when the gate is not passed or when the billing
                        // reports no payment.
                        if (paid && OnItemPurchased != null) {
                            OnItemPurchased(itemType);
                        }
                    });
                }
            }, false, true);
        }

        private static string ProductId(IAPItemType itemType)
        {
            // The id comes from the enum member's name: a member named Pizza gives town.pizza.
            // Renaming a member therefore changes which product is asked about.
            return "town." + itemType.ToString().ToLowerInvariant();
        }
    }
}
