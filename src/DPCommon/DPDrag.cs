/*
 * Base class for the drag components. It holds the serialized drag settings and the drag-area
 * controller, and declares the start, move and end events that subclasses raise through the
 * protected Raise methods as a drag goes through its stages.
 */
using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// Base of the drags: the events a drag raises and the settings it follows.
    /// </summary>
    public abstract class DPDrag : MonoBehaviour
    {
        /// <summary>
        /// Handlers get the drag that raised the event, so one handler can serve several drags.
        /// </summary>
        public delegate void DragHandler(DPDrag drag);

        public event DragHandler OnDragStart;
        public event DragHandler OnDragging;
        public event DragHandler OnDragEnd;

        [SerializeField]
        protected DPDragSettings settings = new DPDragSettings();

        [SerializeField]
        protected DPDragAreaController dragAreaController = new DPDragAreaController();

        public DPDragSettings Settings {
            get { return settings; }
        }

        public DPDragAreaController DragAreaController {
            get { return dragAreaController; }
        }

        /// <summary>
        /// Subclasses say whether a drag is running; a subclass's ForceStopDragging ends it.
        /// </summary>
        public abstract bool IsDragging { get; }

        public abstract void ForceStopDragging();

        protected void RaiseDragStart()
        {
            // Raising with no subscriber does nothing.
            if (OnDragStart != null) {
                OnDragStart(this);
            }
        }

        protected void RaiseDragging()
        {
            if (OnDragging != null) {
                OnDragging(this);
            }
        }

        protected void RaiseDragEnd()
        {
            if (OnDragEnd != null) {
                OnDragEnd(this);
            }
        }
    }
}
