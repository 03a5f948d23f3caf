/*
 * Classifies the device as Low, Medium or High from its reported system memory. The class is kept
 * in a static property that other code reads after SelectQuality has run.
 */
using UnityEngine;

namespace DRATEREX.Base
{
    /// <summary>
    /// Sorts the device into a quality class by its memory.
    /// </summary>
    public static class QualityHelper
    {
        public enum QualityType
        {
            Low,
            Medium,
            High
        }

        /// <summary>
        /// The class is High until SelectQuality is called.
        /// </summary>
        public static QualityType DeviceQuality { get; private set; } = QualityType.High;

        public static void SelectQuality()
        {
            // SystemInfo.systemMemorySize is in megabytes. So 1024 gives Low, 1536 gives Medium,
            // and 3072 gives High.
            int memory = SystemInfo.systemMemorySize;
            if (memory <= 1024) {
                DeviceQuality = QualityType.Low;
            } else if (memory <= 2048) {
                DeviceQuality = QualityType.Medium;
            } else {
                DeviceQuality = QualityType.High;
            }
        }
    }
}
