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
                if (component == this || component is SaveableObject) {
                    continue;
                }
                ObjectInitializer nearestInitializer = component.GetComponentInParent<ObjectInitializer>();
                if (nearestInitializer == this && component.GetComponentInParent<SaveableObject>() == null) {
                    part.Initialize();
                }
            }
        }
    }
}
