using UnityEngine;

namespace DRATEREX.Helper
{
    /// <summary>
    /// Input checks for the cross promotion's buttons.
    /// </summary>
    public static class CPHelper
    {
        /// <summary>
        /// True while at most one finger touches the screen, so a second finger opens nothing.
        /// </summary>
        public static bool SingleInputCheck()
        {
            return Input.touchCount <= 1;
        }
    }
}
