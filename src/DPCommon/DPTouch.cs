using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// One finger on the screen in one frame: its id and where it is, in screen pixels.
    /// </summary>
    public struct DPTouch
    {
        public int fingerId;
        public Vector2 touchPosition;
    }
}
