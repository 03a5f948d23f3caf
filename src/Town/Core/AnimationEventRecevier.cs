using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Sits beside an Animation and passes the clip's events on to its listeners.
    /// </summary>
    public class AnimationEventRecevier : MonoBehaviour
    {
        private readonly List<IAnimationEventListener> listeners = new List<IAnimationEventListener>();

        public void AddListener(IAnimationEventListener listener)
        {
            if (!listeners.Contains(listener)) {
                listeners.Add(listener);
            }
        }

        public void RemoveListener(IAnimationEventListener listener)
        {
            listeners.Remove(listener);
        }

        /// <summary>
        /// Called by animation event
        /// </summary>
        public void OnPandaMoveInFinish()
        {
            foreach (IAnimationEventListener listener in listeners.ToArray()) {
                listener.OnPandaMoveInFinish();
            }
        }

        /// <summary>
        /// Called by animation event
        /// </summary>
        public void OnAnimalMoveInFinish()
        {
            foreach (IAnimationEventListener listener in listeners.ToArray()) {
                listener.OnAnimalMoveInFinish();
            }
        }
    }
}
