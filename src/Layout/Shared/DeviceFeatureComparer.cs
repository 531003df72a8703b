/*
 * DeviceFeatureInfo records a priority, a feature name and a value, and DeviceFeatureComparer
 * orders such records for sorting: by priority first, then by feature, then by value.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Shared
{
    public class DeviceFeatureInfo
    {
        public int Priority
        {
            get;
            set;
        }

        public string Feature
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }
    }

    public class DeviceFeatureComparer : IComparer<DeviceFeatureInfo>
    {
        /// <summary>
        /// Lower Priority sorts first. Equal priorities are ordered by Feature, then by Value.
        /// </summary>
        public int Compare(DeviceFeatureInfo x, DeviceFeatureInfo y)
        {
            // Comparing with less-than and greater-than rather than subtracting keeps extreme
            // priorities, such as int.MinValue against 1, from overflowing to the wrong sign.
            if (x.Priority < y.Priority)
            {
                return -1;
            }

            if (x.Priority > y.Priority)
            {
                return 1;
            }

            // Ordinal comparison is case-sensitive and ignores culture, so "Width" sorts before
            // "height" because uppercase code points are lower; a null name sorts before any
            // non-null one.
            int result = string.CompareOrdinal(x.Feature, y.Feature);
            if (result != 0)
            {
                return result;
            }

            return string.CompareOrdinal(x.Value, y.Value);
        }
    }
}
