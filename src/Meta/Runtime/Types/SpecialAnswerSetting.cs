/*
 * A named special answer setting with a SettingValue, identified by its name. It is built from
 * another setting, from a model setting through Init, or empty and then filled from XML. It writes
 * itself as a SpecialAnswerSetting element with Name and Value attributes, the value stored as its
 * enum member name.
 */
using SM = PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Shared.Collections;

using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class SpecialAnswerSetting : SerializableObject, IIdentifiableObject, ISpecialAnswerSetting
	{
		private SettingValue _value;

		private string _name;

		private const string xmlElement = "SpecialAnswerSetting";

		private const string xmlName = "Name";
		private const string xmlValue = "Value";

		internal SpecialAnswerSetting(ISpecialAnswerSetting other)
		{
			Name = other.Name;
			Value = other.Value;
		}

		internal SpecialAnswerSetting()
		{
            _name = String.Empty;
            _value = SettingValue.Disallow;
		}

		internal void Init(SM.ISpecialAnswerSetting oldSetting)
		{
			Name = oldSetting.Name;
			// Converts between the two enums by member name, so each model member needs a runtime
			// member of the same name or Enum.Parse throws.
			Value = (SettingValue)Enum.Parse(typeof(SettingValue), Enum.GetName(typeof(SM.SettingValue), oldSetting.Value));

		}

		#region ISpecialAnswerSetting Members

		public String Name
        {
            get { return _name; }
            internal set { _name = value; }
        }

		public SettingValue Value
		{
			get { return _value; }
			internal set { _value = value; }
		}

		#endregion

		protected override string XmlStartElementName
        {
			get { return xmlElement; }
		}

		/// <summary>
		/// Checks whether the reader is at a SpecialAnswerSetting start element and returns an
		/// empty instance to read into, or null otherwise.
		/// </summary>
		internal static SpecialAnswerSetting SpecialAnswerSettingAhead(XmlReader reader)
		{
			if (reader.IsStartElement(xmlElement))
				return new SpecialAnswerSetting();
			else
				return null;
		}

		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			writer.WriteAttributeString(xmlName, Name);
			writer.WriteAttributeString(xmlValue, Enum.GetName(typeof(SettingValue), Value));
		}

		protected override void ReadXmlAttributes(XmlReader reader)
		{
			Name = reader.GetAttribute(xmlName);
			// The attribute must hold an exact member name; a missing or unknown name makes
			// Enum.Parse throw.
			Value = (SettingValue)Enum.Parse(typeof(SettingValue), reader.GetAttribute(xmlValue));
		}

        #region IIdentifiableObject Members

        public string Key
        {
            get { return Name; }
        }

        /// <summary>
        /// Key follows Name, and changing it through this interface always throws.
        /// </summary>
        public void SetKey(string value)
        {
            throw new System.NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Only Data and Rules checksums include the setting; Value goes in as its numeric enum
        /// value.
        /// </summary>
        internal void UpdateChecksum(Checksum checksum, ChecksumKind kind)
        {
            if ((kind == ChecksumKind.Data) || (kind == ChecksumKind.Rules))
            {
                checksum.Next(Name);
                checksum.Next((uint)Value);
            }
        }
    }
}
