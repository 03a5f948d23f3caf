using DRATEREX.Base;
using UnityEngine;

namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// This is just a helper class
    /// We use it to force the orientation if we get no other orientation from the AK
    /// </summary>
    public static class CPModuleSettings
    {
        public static ScreenOrientation OrientationToForce
        {
            get { return orientationToForce; }
        }

        public static bool IsForceOrientationIsOn
        {
            get
            {
                // This is true only in landscape, when width is greater than height. Square and
                // portrait screens give false. It is recomputed on every read.
                if (Screen.width > Screen.height)
                {
                    isForceOrientationIsOn = true;
                }
                else
                {
                    isForceOrientationIsOn = false;
                }

                return isForceOrientationIsOn;
            }
        }

        //we force a landscape orientation per default
        private static ScreenOrientation orientationToForce = ScreenOrientation.LandscapeLeft;
        /// <summary>
        /// This is only a cache and is overwritten on each read of IsForceOrientationIsOn.
        /// </summary>
        private static bool isForceOrientationIsOn = false;
    }
}
