/*
 * Holds the special answer settings of a type and resolves which setting applies to a name. The
 * base collection reads consecutive setting elements from XML and creates settings by name. The
 * derived collection can instead refer to a named set defined in the data model; lookups then go
 * to that set, optionally per mode, and anything unresolved falls back to the settings context.
 * The set name is kept as an XML attribute, checked against the data model in Validate, and the
 * allowed standard answers feed a Checksum in a fixed order.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
	/// <summary>
	/// A collection of names of SpecialAnswers.
	/// </summary>
	internal class BaseSpecialAnswerSettingCollection : IdentifiableMetaObjectCollection<SpecialAnswerSetting, ISpecialAnswerSetting>, IBaseSpecialAnswerSettingCollection
	{
		#region Xml Constants
		/// <summary>
		/// The name of the BaseSpecialAnswerSettingCollection Xml root element.
		/// </summary>
		private const string XmlElementName = "BaseSpecialAnswerSettingCollection";
		#endregion

		public BaseSpecialAnswerSettingCollection()
			: base(true, false)
		{
		}

		#region IMetaObject Members

		protected internal override string XmlStartElementName
		{
			get	{ return XmlElementName; }
		}

		protected internal override bool ReadXmlElements(XmlReader reader)
		{
			// Clearing first makes a read replace the contents; reading stops at the first element
			// that is not a SpecialAnswerSetting, and an empty run returns false.
			Clear();
			while (SpecialAnswerSetting.ReadStartElement(reader))
			{
				SpecialAnswerSetting settingName = new SpecialAnswerSetting();
				settingName.ReadXmlContent(reader);
				Add(settingName);
			}
			return this.Count > 0;
		}

		#endregion

		public ISpecialAnswerSetting Add(string name)
		{
			// A new setting starts as Disallow, so adding a name alone does not allow that answer.
			SpecialAnswerSetting setting = new SpecialAnswerSetting();
			setting.Name = name;
			Add(setting);
			return setting;
		}
	}

	/// <summary>
	/// A collection of names of SpecialAnswers.
	/// </summary>
	internal class SpecialAnswerSettingCollection : BaseSpecialAnswerSettingCollection,  IMultiModeSpecialAnswerSettingCollection
	{
		#region Xml Constants
		/// <summary>
		/// The name of the SpecialAnswerSettingCollection Xml root element.
		/// </summary>
		private const string XmlElementName = "SpecialAnswerSettingCollection";
		#endregion

		#region IMetaObject Members

		protected internal override string XmlStartElementName
		{
			get	{ return XmlElementName; }
		}

		#endregion

		#region ISpecialAnswerSettingCollection

		public ISpecialAnswerSetting GetSpecialAnswerSetting(string name)
		{
			int index;
			// With a set name only the data model's named set is consulted and this collection's
			// own items are ignored; the set is used only when it holds a single entry without a
			// mode.
			if (!string.IsNullOrEmpty(SpecialAnswerSetName))
			{
				IDataModel datamodel = MainContext as IDataModel;
				int specialAnswerSetIndex = datamodel.SpecialAnswerSettingCollectionDefinitions.IndexOf(SpecialAnswerSetName);
				if (specialAnswerSetIndex >= 0)
				{
					ISpecialAnswerSettingCollectionDefinition specialAnswerSet = datamodel.SpecialAnswerSettingCollectionDefinitions[specialAnswerSetIndex];
					if ((specialAnswerSet.Count == 1) && String.IsNullOrEmpty(specialAnswerSet[0].Mode))
					{
						index = specialAnswerSet[0].IndexOf(name);
						if (index >= 0)
						{
							return specialAnswerSet[0][index];
						}
					}
				}
			}
			else
			{
				index = this.IndexOf(name);

				if (index >= 0)
				{
					return this[index];
				}
			}
			// A name not found in the items or the named set is looked up in the settings context;
			// without a context the result is null.
			if (SettingsContext != null)
			{
				return SettingsContext.GetSpecialAnswerSetting(name);
			}
			else
			{
				return null;
			}

		}


		public ISpecialAnswerSetting GetSpecialAnswerSetting(string name, string mode)
		{
			int index;
			if (!string.IsNullOrEmpty(SpecialAnswerSetName))
			{
				IDataModel datamodel = MainContext as IDataModel;
				int specialAnswerSetIndex = datamodel.SpecialAnswerSettingCollectionDefinitions.IndexOf(SpecialAnswerSetName);
				if (specialAnswerSetIndex >= 0)
				{
					ISpecialAnswerSettingCollectionDefinition specialAnswerSet = datamodel.SpecialAnswerSettingCollectionDefinitions[specialAnswerSetIndex];
					int modeIndex = specialAnswerSet.IndexOf(mode);
					// A mode missing from the set falls back to entry 0 only when the set has a
					// single modeless entry; otherwise the lookup goes on to the settings context.
					if ( (modeIndex < 0) && (specialAnswerSet.Count == 1) && String.IsNullOrEmpty(specialAnswerSet[0].Mode))
					{
						modeIndex = 0;
					}
					if (modeIndex >= 0)
					{
						index = specialAnswerSet[modeIndex].IndexOf(name);
						if (index >= 0)
						{
							return specialAnswerSet[modeIndex][index];
						}
					}
				}
			}
			else
			{
				index = this.IndexOf(name);
				if (index >= 0)
				{
					return this[index];
				}
			}

			if (SettingsContext != null)
			{
				// A multi-mode context is asked with the mode; any other context only by name.
				IMultiModeSettingsContext multiContext = SettingsContext as IMultiModeSettingsContext;
				if (multiContext != null)
					return multiContext.GetSpecialAnswerSetting(name, mode);
				return SettingsContext.GetSpecialAnswerSetting(name);
			}
			return null;

		}

		#endregion

		#region Checksum Protocol elements

		private string _specialAnswerSetName;
		private const string XmlSpecialAnswerSetNameName = "SpecialAnswerSetName"; 

		public string SpecialAnswerSetName
		{
			get	{ return _specialAnswerSetName;}
			set	{ _specialAnswerSetName = value;}
		}

		#endregion

		#region ChecksumProtocol related
		protected internal override void ReadXmlAttributes(XmlReader reader)
		{
			base.ReadXmlAttributes (reader);
			// GetAttribute returns null when the attribute is absent, which the lookups treat like
			// an empty name.
			_specialAnswerSetName = reader.GetAttribute(XmlSpecialAnswerSetNameName);
		}

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes (writer, settings);
			// The attribute is written only when set, matching the read side.
			if (!string.IsNullOrEmpty(SpecialAnswerSetName))
			{
				writer.WriteAttributeString(XmlSpecialAnswerSetNameName, SpecialAnswerSetName);
			}
		}

		internal void UpdateChecksum(Checksum checksum)
		{
			//Apply order of standard list of special answers for checksum calculation
			foreach (string name in SystemContext.specialAnswerNames)
			{
				ISpecialAnswerSetting setting = GetSpecialAnswerSetting(name);
				if ( (setting != null) && (setting.Value == SettingValue.Allow ) )
				{
					checksum.Next(name);
				}
			}
		}
		#endregion

		#region TypedMetaObjectCollection Members

		internal override void SetContext(ISpecialAnswerSetting item)
		{
			base.SetContext (item);
            // Each added setting gets this collection as its settings context.
            SpecialAnswerSetting setting = item as SpecialAnswerSetting;
			if (setting != null)
				setting.SetSettingsContext(this);
		}

		#endregion

		#region MetaObject
		public override void Validate()
		{
			base.Validate();

			// An unknown set name is reported only when a data model is reachable; without one the
			// name goes unchecked.
			if (!string.IsNullOrEmpty(SpecialAnswerSetName))
			{
				IDataModel datamodel = MainContext as IDataModel;
				if ( (datamodel != null) && (datamodel.SpecialAnswerSettingCollectionDefinitions.IndexOf(SpecialAnswerSetName) < 0)  )
				{
					ValidationErrors.Add(new ValidationError("Invalid SpecialAnswerSetName"));
				}
			}
		}

		protected internal override void WriteXml(XmlWriter writer, IDocumentSettings settings, bool unlessIsEmpty)
		{
			// With unlessIsEmpty the element is skipped only when there are no items and no set
			// name.
			if (!unlessIsEmpty || (this.Count > 0) || !string.IsNullOrEmpty(SpecialAnswerSetName))
			{
				WriteXml(writer, settings);
			}
		}
		#endregion
	}
}
