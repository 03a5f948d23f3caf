using System;
using UnityEngine.Events;

namespace DRATEREX.Town.Core {
    /// <summary>
    /// Raised by a StreetSVGAnimator when it shows another frame, with the animator and the frame index.
    /// </summary>
    [Serializable]
    public class OnFrameChangeEvent : UnityEvent<StreetSVGAnimator, int> { }
}
