/*
 * Names ten runtime features, such as the browser, screen resolution or touch screen, and lists
 * all of them in AvailableFeatures.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Constants
{
    public static class RuntimeFeatures
    {
        public const string rfResolution = "Resolution";
        public const string rfJavaScript = "JavaScript";
        public const string rfSilverlight = "Silverlight";
        public const string rfDeviceName = "DeviceName";
        public const string rfOperatingSystemVersion = "OperatingSystemVersion";
        public const string rfOperatingSystem = "OperatingSystem";
        public const string rfBrowser = "Browser";
        public const string rfTouchScreen = "TouchScreen";
        public const string rfSpeech = "Speech";
        public const string rfOnScreenKeyboard = "OnScreenKeyboard";

        /// <summary>
        /// Holds all ten names, each once, in an order different from the declarations above, and
        /// any loop over the list sees this order. It is a mutable static list shared by every
        /// reader, so adding a feature means adding both its constant and its entry here.
        /// </summary>
        public static List<string> AvailableFeatures = new List<string>()
            {
                rfOperatingSystem,
                rfBrowser,
                rfSilverlight,
                rfJavaScript,
                rfDeviceName,
                rfResolution,
                rfOperatingSystemVersion,
                rfTouchScreen,
                rfOnScreenKeyboard,
                rfSpeech
            };
    }
}
