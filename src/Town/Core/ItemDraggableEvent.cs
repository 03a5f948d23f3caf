using System;
using UnityEngine.Events;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An inspector event that passes on an item.
    /// </summary>
    [Serializable]
    public class ItemDraggableEvent : UnityEvent<ItemDraggable> { }
}
