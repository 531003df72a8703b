/*
 * Holds one set of special answer settings tied to a mode name, with an empty mode standing for
 * settings that apply to every mode. The mode doubles as the item key in identifiable collections
 * and is read and written as an extra XML attribute after the base attributes. The Init overloads
 * take the mode from the argument typed as mode settings and leave the combining of settings to
 * the base Init.
 */
using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class ModeSpecialAnswerSettings : SpecialAnswerSettingCollection, IModeSpecialAnswerSettings, Shared.Collections.IIdentifiableObject
    {
        private const string XmlElementName = "ModeSpecialAnswerSettings";

        private string _mode;
        public string Mode
        {
            get { return _mode; }
            internal set { _mode = value; }
        }

        private string XmlModeName = "Mode";

        internal ModeSpecialAnswerSettings() : base()
        {
            _mode = string.Empty;
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            _mode = reader.GetAttribute(XmlModeName);
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            writer.WriteAttributeString(XmlModeName, Mode);
        }

        protected override string XmlStartElementName
        {
            get { return XmlElementName; }
        }

        public string Key
        {
            get { return Mode; }
        }

        public void SetKey(string value)
        {
            // The key follows from Mode.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Used while reading a collection: returns an empty instance for ReadXml to fill when the
        /// next element is a settings element, and null otherwise.
        /// </summary>
        internal static ModeSpecialAnswerSettings ModeSpecialAnswerSettingsAhead(XmlReader reader)
        {
            if (reader.IsStartElement(XmlElementName))
            {
                return new ModeSpecialAnswerSettings();
            }
            return null;
        }

        internal void Init(PritaNor.Blaise.Meta.Model.IModeSpecialAnswerSettings oldSettings)
        {
            _mode = oldSettings.Mode;
            base.Init(oldSettings);
        }
        
        /// <summary>
        /// The mode comes from the mode-specific second argument and stays unchanged when that
        /// argument is null; the base Init then combines both collections.
        /// </summary>
        internal void Init(ISpecialAnswerSettingCollection first, IModeSpecialAnswerSettings second)
        {
            if (second != null)
            {
                _mode = second.Mode;
            }
            base.Init(first, second);
        }

        internal void Init(IModeSpecialAnswerSettings first, ISpecialAnswerSettingCollection second)
        {
            if (first != null)
            {
                _mode = first.Mode;
            }
            base.Init(first, second);
        }

        /// <summary>
        /// Modes match case-insensitively, and null and empty count as the same general mode: ""
        /// against null passes on, "Web" against "web" passes on, "Web" against "" fails. Only then
        /// are the settings themselves compared.
        /// </summary>
        public bool IsEqual(IModeSpecialAnswerSettings other)
        {
            if (other == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(other.Mode))
            {
                if (!string.IsNullOrEmpty(Mode))
                {
                    return false;
                }
            }
            else if (string.IsNullOrEmpty(Mode) || !Mode.Equals(other.Mode, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return base.IsEqual(other);
        }
    }
}
