/*
 * Describes the client when a session starts; SetClientFeatures copies screen size, device,
 * browser, OS and platform from ClientFeatures into XML attributes, while Language and KeyValue
 * are not set there.
 */
using PritaNor.Blaise.Layout.RenderInformation;
using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public class StartSessionEvent : AuditTrailEvent
    {
        public override EventKind Kind => EventKind.StartSession;

        public void SetClientFeatures(ClientFeatures features)
        {
            // A null argument leaves every property unchanged.
            if (features != null)
            {
                Width = features.Width;
                Height = features.Height;
                // Device and Browser stay null, and so unwritten, when they are Unknown or None;
                // Width and Height are copied regardless.
                if (features.Device != PritaNor.Blaise.Layout.RenderInformation.Device.Unknown)
                {
                    Device = Enum.GetName(typeof(Device), features.Device);
                }
                if (features.Browser != DeviceBrowser.None)
                {
                    Browser = Enum.GetName(typeof(DeviceBrowser), features.Browser);
                }
                if (!string.IsNullOrEmpty(features.OS))
                {
                    OS = features.OS;
                }
                // Platform is always copied as its enum name; Enum.GetName gives null for an
                // undefined value.
                Platform = Enum.GetName(typeof(DevicePlatform), features.Platform);
            }
        }

        [XmlAttribute]
        public int Width { get; set; }

        [XmlAttribute]
        public int Height { get; set; }

        [XmlAttribute]
        public string Device { get; set; }

        [XmlAttribute]
        public string Browser { get; set; }

        [XmlAttribute]
        public string Language { get; set; }

        [XmlAttribute]
        public string KeyValue { get; set; }

        [XmlAttribute]
        public string Platform { get; set; }

        [XmlAttribute]
        public string OS { get; set; }
    }
}
