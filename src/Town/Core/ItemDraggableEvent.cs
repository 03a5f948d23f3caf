using System;
using UnityEngine.Events;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An inspector event with the item it is about.
    /// </summary>
    [Serializable]
    public class ItemDraggableEvent : UnityEvent<ItemDraggable>
    {
    }
}
