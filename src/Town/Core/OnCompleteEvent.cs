using System;
using UnityEngine.Events;

namespace DRATEREX.Town.Core {
    /// <summary>
    /// Raised by a StreetSVGAnimator when its animation completes, with the animator.
    /// </summary>
    [Serializable]
    public class OnCompleteEvent : UnityEvent<StreetSVGAnimator> { }
}
