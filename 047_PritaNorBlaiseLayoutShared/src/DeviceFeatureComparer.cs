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
        /// Lower Priority sorts first. Equal priorities return 1 and never 0, so Feature and Value
        /// play no part in the order.
        /// </summary>
        public int Compare(DeviceFeatureInfo x, DeviceFeatureInfo y)
        {
            if (x.Priority < y.Priority)
            {
                return -1;
            }

            return 1;
        }
    }
}
