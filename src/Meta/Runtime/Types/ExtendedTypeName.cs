/*
 * A type name extended with special answer settings. It wraps an inner type name and either refers
 * to a settings set by key or carries its own settings collection. With a key, the key is written
 * as the SettingsKey attribute and the settings element is left out; without one, the collection
 * is written inline. Reading follows the same rule, so attributes must be read before elements.
 * Type structure and locality come from the inner type name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class ExtendedTypeName : BaseTypeName, IExtendedTypeName
	{
		#region private fields

		private SpecialAnswerSettingCollection _specialAnswerSettings;
		private BaseTypeName _typeName = null;
	    /// <summary>
	    /// Null when the settings are held inline in _specialAnswerSettings. When set, it is
	    /// written and read instead of the inline collection.
	    /// </summary>
	    private String _settingsKey;

	    const String xmlSettingsKey = "SettingsKey";
		#endregion

		#region Constructor

		internal ExtendedTypeName()
		{ 
			this._specialAnswerSettings = new SpecialAnswerSettingCollection();
		}

		internal void Init(IEnumerable<PritaNor.Blaise.Meta.Model.ISpecialAnswerSetting> settings, String specialAnswerSetId, BasePreparedDatamodel datamodel)
		{
		    // A given set id becomes the key directly, and the settings argument is ignored.
		    if (!String.IsNullOrEmpty(specialAnswerSetId))
		    {
		        this._settingsKey = specialAnswerSetId;

		    }
		    else
		    {
                // Store in collection
                var collection = new SpecialAnswerSettingCollection();
                collection.Init(settings);
                // With a datamodel, the new collection is registered with its settings provider
                // and only the returned key is kept, so _specialAnswerSettings stays the
                // constructor's empty collection. Without a datamodel, the new collection replaces
                // it.
                if (datamodel != null)
                {
                    // If there is a datamodel, register collection
                    this._settingsKey = datamodel.SpecialAnswerSettingProvider.GetKey(collection);
                }
                else
                {
                    // Keep collection
                    this._specialAnswerSettings = collection;
                }
		    }
		}
		#endregion

		#region Implementation of IExtendedTypeName

		public ISpecialAnswerSettingCollection SpecialAnswerSettings
		{
			get
			{
				return this._specialAnswerSettings;
			}
			set
			{
				// The setter loads the values into the existing collection through Init rather
				// than replacing the collection.
				this._specialAnswerSettings.Init(value);
			}
		}

		public IBaseTypeName TypeName
		{
			get
			{
				return this._typeName;
			}
			internal set
			{
				this._typeName = value as BaseTypeName;
			}
		}
		#endregion

		#region Xml Serialization

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			
			this._typeName.WriteXml(writer);
		    // Settings are written inline only when there is no key, matching the attribute
		    // written in WriteXmlAttributes.
		    if (this._settingsKey == null)
		    {
		        this._specialAnswerSettings.WriteXml(writer);
		    }
		}

		#endregion

		#region Implementation of TypeNameBase

		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);
		    if (this._settingsKey != null)
		    {
		        writer.WriteAttributeString(xmlSettingsKey, this._settingsKey);
		    }
		}
	    
        #endregion

        #region Implementation of TypeNameBase

		protected override void ReadXmlElements(XmlReader reader)
		{
			base.ReadXmlElements(reader);

            this._typeName = BaseTypeName.ReadTypeName(reader);
		    // Depends on ReadXmlAttributes having set _settingsKey first. When a key exists, no
		    // settings element is read.
		    if (this._settingsKey == null)
		    {
                this._specialAnswerSettings.ReadXml(reader);
		    }
		}

		#endregion

        #region Implementation of ITypeName

        public override TypeNameStructure TypeNameStructure
        {
            get
            {
                return TypeNameStructure.Extended;
            }
        }

        public override TypeStructure TypeStructure
        {
            get
            {
                return this.TypeName.TypeStructure;
            }
        }

        #endregion

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // Only the settings key is read here; the base attribute reader is not called. A
            // missing attribute leaves the key null, so ReadXmlElements then reads inline
            // settings.
            this._settingsKey = reader.GetAttribute(xmlSettingsKey);
        }

        internal override bool IsLocalTypeName(IBasePreparedMetaEntity metaEntity)
        {
            return this._typeName.IsLocalTypeName(metaEntity);
        }

        internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            base.UpdateChecksum(checksum, kind, hasSpecialAnswers);
            this._typeName.UpdateChecksum(checksum, kind, hasSpecialAnswers);
            // Settings are hashed only for the LibraryType and Rules kinds. What gets hashed is
            // the collection held by this object.
            if (kind == ChecksumKind.LibraryType || kind == ChecksumKind.Rules)
            {
                this._specialAnswerSettings.UpdateChecksum(checksum, kind);
            }
        }

        #region IExtendedTypeName Members

        public string SpecialAnswerSetName
        {
            // Returns the settings key, or null when the settings are inline.
            get { return this._settingsKey; }
        }
        #endregion
    }
}
