using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Initializes the parts of its object when the scene is built: every initializeable component
    /// below it that no saveable object or nested initializer takes care of.
    /// </summary>
    public class ObjectInitializer : MonoBehaviour, IInitializeable
    {
        public virtual void Initialize()
        {
            foreach (IInitializeable part in GetComponentsInChildren<IInitializeable>(true)) {
                Component component = (Component)part;
                if (component != this && IsOwnPart(component.transform)) {
                    part.Initialize();
                }
            }
        }

        /// <summary>
        /// A part below this initializer with no saveable object or other initializer in between.
        /// </summary>
        private bool IsOwnPart(Transform part)
        {
            for (Transform t = part; t != transform; t = t.parent) {
                if (t.GetComponent<SaveableObject>() != null || (t != part && t.GetComponent<ObjectInitializer>() != null)) {
                    return false;
                }
            }
            return part.GetComponent<ObjectInitializer>() == null || part == transform;
        }
    }
}
