using System.Xml;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// Stores a SpecialAnswerSetting object.
	/// </summary>
	internal class SpecialAnswerSetting : NamedMetaObject, ISpecialAnswerSetting
	{
		/// <summary>
		/// Holds one special answer name together with its allow or disallow value.
		/// </summary>
		private SettingValue _value;

		#region Xml Constants
		/// <summary>
		/// The name of the SpecialAnswerSetting Xml root element.
		/// </summary>
		internal const string XmlElementName = "SpecialAnswerSetting";
		/// <summary>
		/// The name of the Value property.
		/// </summary>
		internal const string XmlValueName = "Value";
		#endregion

		#region IMetaObject Members
		protected internal override string XmlStartElementName
		{
			get	{ return XmlElementName; }
		}

		/// <summary>
		/// Checks whether the reader has read a start tag for a SpecialAnswerSetting
		/// </summary>
		/// <param name="reader">The reader</param>
		/// <returns>True, if the current node is a start tag of a SpecialAnswerSetting, otherwise false</returns>
		protected internal static bool ReadStartElement(XmlReader reader)
		{
			return reader.IsStartElement(XmlElementName);
		}

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes (writer, settings);
			
			writer.WriteAttributeString(XmlValueName, XmlMetaConvert.ToString(Value));
		}

		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes (reader);
            Value = XmlMetaConvert.ToSettingValue(XmlMetaConvert.GetAttribute(reader, XmlValueName));
		}
		#endregion

		public SpecialAnswerSetting()
		{
			// A new setting starts as Disallow, so a setting read without an explicit value stays
			// disallowed unless the attribute says otherwise.
			Value = SettingValue.Disallow;
		}

		#region ISpecialAnswerSetting Members
		public SettingValue Value
		{
			get	{ return _value;}
			set	{ _value = value; }
		}
		#endregion

		public override void Validate()
		{
			base.Validate();

			// Standard special answer names are always accepted; any other name must be declared
			// in the data model's special answers.
			if (!SystemContext.IsStandardSpecialAnswerName(Name) )
			{
				IDataModel datamodel = MainContext as IDataModel;
				// Without a data model as main context a non-standard name cannot be resolved, so
				// it is reported as unknown.
				if ( (datamodel == null) || (datamodel.SpecialAnswers.IndexOf(Name) < 0) )
				{
					ValidationError err = new ValidationError("Unknown standard answer.", "msgUnknownName", Name);
					ValidationErrors.Add(err);
				}
			}
		}
	}

}
