using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Hands out the draggable items of the game by item id, made from the prefabs in
    /// Resources/Items/[item id]. Once initialized it keeps returned items for reuse across scenes;
    /// before that, returned items are destroyed.
    /// </summary>
    public class ItemDraggablePoolManager
    {
        private const string ItemPrefabFolder = "Items/";

        private static ItemDraggablePoolManager instance;

        private readonly Dictionary<int, Stack<ItemDraggable>> pooledItems = new Dictionary<int, Stack<ItemDraggable>>();
        private Transform poolRoot;

        public static ItemDraggablePoolManager Instance {
            get {
                if (instance == null) {
                    instance = new ItemDraggablePoolManager();
                }
                return instance;
            }
        }

        public bool IsInitialized {
            get { return poolRoot != null; }
        }

        public void Initialize()
        {
            if (poolRoot == null) {
                pooledItems.Clear();
                GameObject root = new GameObject("ItemDraggablePool");
                Object.DontDestroyOnLoad(root);
                root.SetActive(false);
                poolRoot = root.transform;
            }
        }

        /// <summary>
        /// An item with the id, as new: from the pool when one is kept, else made from its prefab;
        /// null when the game has no such item.
        /// </summary>
        public ItemDraggable GetItem(int itemId)
        {
            ItemDraggable item = null;
            Stack<ItemDraggable> pool;
            if (IsInitialized && pooledItems.TryGetValue(itemId, out pool)) {
                while (pool.Count > 0 && item == null) {
                    item = pool.Pop();
                }
            }

            if (item == null) {
                ItemDraggable prefab = Resources.Load<ItemDraggable>(ItemPrefabFolder + itemId);
                if (prefab == null) {
                    Debug.LogError("No item prefab found inside Resources/" + ItemPrefabFolder + itemId + " !");
                    return null;
                }
                item = Object.Instantiate(prefab);
                item.ItemId = itemId;
            }

            item.transform.SetParent(null, false);
            item.Reset();
            return item;
        }

        public void ReturnItem(ItemDraggable item)
        {
            if (item == null) {
                return;
            }

            if (item.Drag != null) {
                item.ReleaseImmidiately();
            }
            if (!IsInitialized) {
                Object.Destroy(item.gameObject);
                return;
            }

            Stack<ItemDraggable> pool;
            if (!pooledItems.TryGetValue(item.ItemId, out pool)) {
                pool = new Stack<ItemDraggable>();
                pooledItems[item.ItemId] = pool;
            }
            if (!pool.Contains(item)) {
                item.transform.SetParent(poolRoot, false);
                pool.Push(item);
            }
        }
    }
}
