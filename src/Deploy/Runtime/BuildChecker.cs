using DRATEREX.Deploy.Platforms;
using UnityEngine;

namespace DRATEREX.Deploy.Runtime
{
    /// <summary>
    /// The store of the running build, from the device's platform.
    /// </summary>
    public static class BuildChecker
    {
        public static IPlatform GetPlatform()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                return new IOS();
            }
            return new Google();
        }
    }
}
