/*
 * Describes a set-valued field whose members come from an enumeration type: it validates arrays of
 * member codes, hashes an optional cardinality and manages special answer settings. Inside a
 * datamodel, the settings are handed to the datamodel and only a settings key is kept and written
 * as an attribute. Elsewhere, the collection is held locally and written as child elements, and
 * reading takes the inline form only when no key attribute was read. SpecialAnswerSettings and
 * SpecialAnswerSettingDefinitions combine these settings with the enumeration's own and are cached
 * after the first build.
 */
using System;
using System.Collections.Generic;
using SM = PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime.Internal;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class SetType : ComposedType, ISetType
	{
        private Nullable<int> _cardinality;
        private SpecialAnswerSettingCollection _specialAnswerSettings = null;
        private SpecialAnswerSettingDefinitionCollection _specialAnswerSettingDefinitions = null;

        #region xml names

        private string _settingsKey;
        private const string xmlSettingsKey = "SettingsKey";

        private const string xmlCardinality = "Cardinality";

        #endregion

        private EnumerationType _enumMemberType = null;

		#region Construction

		internal SetType()
			: base()
		{ }

		#endregion

        #region ISetType Members

        public override TypeStructure TypeStructure
        {
            get { return TypeStructure.Set; }
        }

        public Nullable<int> Cardinality
        {
            get { return _cardinality; }
            internal set { _cardinality = value; }
        }

        #endregion

        #region Xml

        protected override void WriteXmlAttributes(System.Xml.XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            XmlUtil.Write(writer, xmlCardinality, Cardinality);

            if (this.IsInsideDatamodel)
                writer.WriteAttributeString(xmlSettingsKey, _settingsKey);
        }

        /// <summary>
        /// The key is read here so that ReadXmlElements can tell whether settings follow inline.
        /// </summary>
        protected override void ReadXmlAttributes(System.Xml.XmlReader reader)
        {
            _settingsKey = reader.GetAttribute(xmlSettingsKey);
            Cardinality = XmlUtil.ReadOptionalInt(reader, xmlCardinality);
        }

        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            if (!this.IsInsideDatamodel)
                GetSpecialAnswerSettings(false).WriteXml(writer);
        }

        protected override void ReadXmlElements(System.Xml.XmlReader reader)
        {
            base.ReadXmlElements(reader);
            if (_settingsKey == null)
                GetSpecialAnswerSettings(true).ReadXml(reader);
        }

        #endregion

        /// <summary>
        /// Resolved lazily through MetaEntity. It stays null, and is looked up again on the next
        /// access, while there is no MetaEntity or the member type is not an enumeration.
        /// </summary>
        private EnumerationType EnumMemberType
        {
            get
            {
                if ((_enumMemberType == null) && (MetaEntity != null))
                    _enumMemberType = MetaEntity.GetType(MemberType) as EnumerationType;
                return _enumMemberType;
            }
        }

        #region IValueType<int[]> Members

        /// <summary>
        /// A value is valid only when a member type exists, the array is non-empty, its length
        /// stays within Cardinality if set, each code is accepted by the enumeration (when known)
        /// and no code repeats; for example, {2, 2} fails on the repeat. The loop stops at the
        /// first failure.
        /// </summary>
        public bool IsValid(int[] value)
        {
            bool result = true;
            result = (MemberType != null) && (value.GetLength(0) > 0);
            if (result)
                if (Cardinality.HasValue)
                    result = value.GetLength(0) <= Cardinality;
            System.Collections.Generic.List<int> values = new System.Collections.Generic.List<int>();
            for (int i = value.GetLowerBound(0); result && i <= value.GetUpperBound(0); i++)
            {
                result = (EnumMemberType == null) || (EnumMemberType.IsValid(value[i]));
                if (result)
                    if (values.IndexOf(value[i]) < 0)
                        values.Add(value[i]);
                    else
                        result = false;
            };
            return result;
        }

        public DataType DataType
        {
            get { return DataType.Set; }
        }

        #endregion

		/// <summary>
		/// Only a set cardinality is copied; an absent one leaves the current value.
		/// </summary>
		internal void Init(SM.ISetType oldType)
        {
            if (oldType.Cardinality.HasValue)
			    _cardinality = oldType.Cardinality.Value;
		}

        /// <summary>
        /// A non-empty set id is kept as the key, and the settings are ignored. Otherwise the
        /// settings are built, and inside a datamodel that is a BasePreparedDatamodel they are
        /// registered with its provider in exchange for a key; there
        /// GetSpecialAnswerSettings(false) leaves the field unset.
        /// </summary>
        internal void Init(IEnumerable<SM.ISpecialAnswerSetting> settings, string specialAnswerSetId)
        {
            if (! String.IsNullOrEmpty(specialAnswerSetId))
            {
                _settingsKey = specialAnswerSetId;
            }
            else
            {
                SpecialAnswerSettingCollection specialAnswerSettings = GetSpecialAnswerSettings(false);
                specialAnswerSettings.Init(settings);

                if (IsInsideDatamodel)
                {
                    BasePreparedDatamodel datamodel = this.MetaEntity as BasePreparedDatamodel;
                    if (datamodel != null)
                        _settingsKey = datamodel.SpecialAnswerSettingProvider.GetKey(specialAnswerSettings);
                }
            }
        }

        /// <summary>
        /// Only a set Cardinality adds to the checksum, after the base entries.
        /// </summary>
        internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind,
            bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            base.UpdateChecksum(checksum, kind, isInsideWrappedType, hasSpecialAnswers);

            if (Cardinality.HasValue)
                checksum.Next((uint)Cardinality.Value);

        }

        private bool IsInsideDatamodel
        {
            get { return (MetaEntity != null) && (MetaEntity.EntityStructure == EntityStructure.Datamodel); }
        }

        /// <summary>
        /// Returns the cached collection or a new one. A new one is cached only outside a datamodel
        /// or when setMember is true, so inside a datamodel the collection built in Init stays a
        /// temporary handed to the provider.
        /// </summary>
        private SpecialAnswerSettingCollection GetSpecialAnswerSettings(bool setMember = false)
        {
            SpecialAnswerSettingCollection result = _specialAnswerSettings;
            if (result == null)
            {
                result = new SpecialAnswerSettingCollection();
                if (!(this.IsInsideDatamodel) || setMember)
                    _specialAnswerSettings = result;
            }
            return result;
        }

        private SpecialAnswerSettingCollection _combinedSettings = null;

        /// <summary>
        /// Inside a PreparedDatamodel, the settings are fetched from its dictionary by key;
        /// otherwise the local collection is used, which may be null.
        /// </summary>
        internal SpecialAnswerSettingCollection BaseSpecialAnswerSettings
        {
            get
            {
                if (this.MetaEntity is PreparedDatamodel)
                    return (this.MetaEntity as PreparedDatamodel).SpecialAnswerDictionary.GetSettings(_settingsKey) as SpecialAnswerSettingCollection;
                else
                    return _specialAnswerSettings;
            }
        }

        /// <summary>
        /// Built once and cached. The enumeration's non-empty settings are used alone when the base
        /// settings are null or empty, and are merged with them into a new collection otherwise;
        /// without enumeration settings, the base settings are returned as they are. Later changes
        /// to either source are not picked up.
        /// </summary>
        public ISpecialAnswerSettingCollection SpecialAnswerSettings
        {
            get
            {
                if (_combinedSettings == null)
                {
                    SpecialAnswerSettingCollection baseSettings = BaseSpecialAnswerSettings;
                    if ((EnumMemberType != null) && (EnumMemberType.SpecialAnswerSettings != null) &&
                            ! EnumMemberType.SpecialAnswerSettings.IsEmpty)
                    {
                        if ((baseSettings == null) || baseSettings.IsEmpty)
                            _combinedSettings = EnumMemberType.SpecialAnswerSettings as SpecialAnswerSettingCollection;
                        else
                        {
                            _combinedSettings = new SpecialAnswerSettingCollection();
                            _combinedSettings.Init(baseSettings, _enumMemberType.SpecialAnswerSettings);
                        }
                    }
                    else
                        _combinedSettings = baseSettings;
                }
                return _combinedSettings;
            }
        }

        public string ToKeyValue(int[] value)
        {
            return string.Empty;
        }

        public string SpecialAnswerSetName
        {
            get { return _settingsKey; }
        }
        
        /// <summary>
        /// Built once: the set's own definition comes first when IsRelevant accepts the key and the
        /// local settings, then the enumeration's definitions are appended.
        /// </summary>
        public ISpecialAnswerSettingDefinitionCollection SpecialAnswerSettingDefinitions
        {
            get
            {
                if (_specialAnswerSettingDefinitions == null)
                {
                    SpecialAnswerSettingDefinitionCollection definitions = new SpecialAnswerSettingDefinitionCollection();
                    if (SpecialAnswerSettingDefinition.IsRelevant(_settingsKey, _specialAnswerSettings))
                    {
                        SpecialAnswerSettingDefinition definition = new SpecialAnswerSettingDefinition(_settingsKey, _specialAnswerSettings);
                        definitions.Add(definition);
                    }
                    if (EnumMemberType != null)
                        definitions.Add(EnumMemberType.SpecialAnswerSettingDefinitions);

                    _specialAnswerSettingDefinitions = definitions;
                }
                return _specialAnswerSettingDefinitions;
            }
        }

    }
}
