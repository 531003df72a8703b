/*
 * Holds what is known about the client's screen, platform, device, browser, operating system and
 * touch support, and converts it to and from a flat string dictionary. ToDictionary writes each
 * value under the key constants, using enum member names and default ToString text, and
 * CreateFromDictionary reads the same keys back. Reading is lenient: a missing or unparsable entry
 * leaves its property at the type default instead of failing.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    public class ClientFeatures
    {
        public const string featuresObjectName = "Client";

        /// <summary>
        /// These key constants are shared by ToDictionary and CreateFromDictionary, so renaming one
        /// changes the dictionary format that both sides read and write.
        /// </summary>
        public const string keyWidth = "Width";
        public const string keyHeight = "Height";
        public const string keyPlatform = "Platform";
        public const string keyDevice = "Device";
        public const string keyBrowser = "Browser";
        public const string keyOS = "OS";
        public const string keyTouchEnabled = "TouchEnabled";

        public int Width
        {
            get;
            set;
        }

        public int Height
        {
            get;
            set;
        }

        public DevicePlatform Platform
        {
            get;
            set;
        }

        public Device Device
        {
            get;
            set;
        }

        public DeviceBrowser Browser
        {
            get;
            set;
        }

        public string OS
        {
            get;
            set;
        }

        public bool TouchEnabled
        {
            get;
            set;
        }

        public Dictionary<string, string> ToDictionary()
        {
            // Keys compare case-insensitively, so a lookup of "width" in the result finds the
            // "Width" entry.
            Dictionary<string, string> dictionary = new Dictionary<string, string>(
                StringComparer.OrdinalIgnoreCase);
            dictionary.Add(keyWidth, this.Width.ToString());
            dictionary.Add(keyHeight, this.Height.ToString());
            // Enum.GetName returns null for a value that is not a defined member, such as an
            // integer cast to the enum, so these entries can hold null.
            dictionary.Add(keyPlatform, Enum.GetName(typeof(DevicePlatform), this.Platform));
            dictionary.Add(keyDevice, Enum.GetName(typeof(Device),this.Device));
            dictionary.Add(keyBrowser, Enum.GetName(typeof(DeviceBrowser), this.Browser));
            // An empty or null OS is left out entirely, so reading the dictionary back leaves OS
            // null rather than empty.
            if (!String.IsNullOrEmpty(this.OS))
                dictionary.Add(keyOS, this.OS);
            // Boolean.ToString gives "True" or "False", which Boolean.TryParse accepts when the
            // dictionary is read back.
            dictionary.Add(keyTouchEnabled, this.TouchEnabled.ToString());
            return dictionary;
        }

        public static ClientFeatures CreateFromDictionary(Dictionary<string, string> dictionary)
        {
            // A null dictionary gives a null result, not an instance with default values.
            if (dictionary == null)
                return null;
            ClientFeatures instance = new ClientFeatures();
            int wHeight;
            // Key lookups use the caller's dictionary comparer, so they ignore case only if that
            // dictionary does. For example, "1024" sets Width to 1024, while "abc" or a missing
            // key leaves Width at 0.
            if (dictionary.ContainsKey(ClientFeatures.keyWidth) && Int32.TryParse(dictionary[ClientFeatures.keyWidth], out wHeight))
                instance.Width = wHeight;
            if (dictionary.ContainsKey(ClientFeatures.keyHeight) && Int32.TryParse(dictionary[ClientFeatures.keyHeight], out wHeight))
                instance.Height = wHeight;
            DevicePlatform platform;
            // Enum.TryParse is called without ignoreCase, so member names must match in case. It
            // also accepts numeric strings, so "2" yields the member with value 2, or an undefined
            // value if no member has it.
            if (dictionary.ContainsKey(ClientFeatures.keyPlatform) && Enum.TryParse<DevicePlatform>(dictionary[ClientFeatures.keyPlatform], out platform))
                instance.Platform = platform;
            Device device;
            if (dictionary.ContainsKey(ClientFeatures.keyDevice) && Enum.TryParse<Device>(dictionary[ClientFeatures.keyDevice], out device))
                instance.Device = device;
            DeviceBrowser browser;
            if (dictionary.ContainsKey(ClientFeatures.keyBrowser) && Enum.TryParse<DeviceBrowser>(dictionary[ClientFeatures.keyBrowser], out browser))
                instance.Browser = browser;
            // OS is copied as stored, including an empty string.
            if (dictionary.ContainsKey(ClientFeatures.keyOS))
                instance.OS = dictionary[ClientFeatures.keyOS];
            bool hasTouchInput;
            if (dictionary.ContainsKey(ClientFeatures.keyTouchEnabled) && Boolean.TryParse(dictionary[ClientFeatures.keyTouchEnabled], out hasTouchInput))
                instance.TouchEnabled = hasTouchInput;
            return instance;
        }
    }
}
