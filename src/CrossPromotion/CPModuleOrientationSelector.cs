/*
 * Activates one of two serialized layouts, landscape or portrait. When a CPModule sits on the same
 * GameObject, it also points that module's canvas field at the Canvas of the chosen layout.
 * Initialize runs the check against the current screen orientation. The three landscape values
 * pick landscape, and every other orientation, including auto-rotation, picks portrait. Neither
 * method deactivates the layout it doesn't choose.
 */
using UnityEngine;

namespace DRATEREX.CrossPromotion
{
    public class CPModuleOrientationSelector : MonoBehaviour, IInitializable
    {
        [SerializeField]
        private GameObject portrait;
        [SerializeField]
        private GameObject landscape;

		public void Initialize ()
        {
            SelectCPModuleBaseOnGameOrientation();
		}

        private void SelectCPModuleBaseOnGameOrientation()
        {
            // Screen.orientation is read at the moment of the call. For example, LandscapeLeft
            // activates the landscape layout, while AutoRotation falls through to portrait.
            if (Screen.orientation == ScreenOrientation.Landscape || Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                landscape.gameObject.SetActive(true);
                if (GetComponent<CPModule>() != null)
                    GetComponent<CPModule>().canvas = landscape.GetComponent<Canvas>();
            }
            else
            {
                portrait.gameObject.SetActive(true);
                GetComponent<CPModule>().canvas = portrait.GetComponent<Canvas>();
            }
        }

        /// <summary>
        /// Makes the same choice, but driven by CPModuleSettings.OrientationToForce instead of the
        /// screen. Only the exact Landscape value selects landscape here, so LandscapeLeft or
        /// LandscapeRight would select portrait.
        /// </summary>
        private void ForceCPModuleOrientation()
        {
            if (CPModuleSettings.OrientationToForce == ScreenOrientation.Landscape)
            {
                landscape.gameObject.SetActive(true);
                if (GetComponent<CPModule>() != null)
                    GetComponent<CPModule>().canvas = landscape.GetComponent<Canvas>();
            }
            else
            {
                portrait.gameObject.SetActive(true);
                GetComponent<CPModule>().canvas = portrait.GetComponent<Canvas>();
            }
        }
    }
}
