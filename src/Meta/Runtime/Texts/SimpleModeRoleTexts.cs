/*
 * Mirrors the mode-and-role structure with SimpleModeRoleTexts entries, each pairing a mode name,
 * which is its key, with a SimpleRoleTextsCollection built for the owner.
 * SimpleModeRoleTextsCollection is used in two steps. DetermineEnumTextType stores the old mode
 * texts and the shared role texts and records a text type per mode; Init(textType, modeTextTypes)
 * then copies only the modes marked Simple, using the stored data. A separate Init overload copies
 * every old mode entry without checks. Entries are read and written as SimpleModeRoleTexts
 * elements with a Mode attribute.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Meta.Runtime.Types;
    using PritaNor.Blaise.Shared.Collections;
    using IModeCollection = PritaNor.Blaise.Meta.Runtime.IModeCollection;

    internal class SimpleModeRoleTexts : MetaEntityScopeItem, IIdentifiableObject, ISimpleModeRoleTexts
    {
        #region XmlStrings
        private const string xmlMode = "Mode";
        private const string xmlSimpleModeRoleTexts = "SimpleModeRoleTexts";
        #endregion

        private string _mode;
        private SimpleRoleTextsCollection _roleTexts;

        /// <summary>
        /// The owner goes only to the inner collection; the entry itself does not keep it.
        /// </summary>
        internal SimpleModeRoleTexts(RoleTextsOwner owner)
        {
            _mode = string.Empty;
            _roleTexts = new SimpleRoleTextsCollection(owner);
        }

        #region ISpecialAnswersTexts

        public string Mode
        {
            get => _mode;
            internal set => _mode = value ;
        }

        public ISimpleRoleTextsCollection RoleTexts
        {
            get => _roleTexts;
            internal set => _roleTexts = value as SimpleRoleTextsCollection;
        }
        #endregion

        #region IIdentifiableObject
        public string Key => this.Mode;

        public void SetKey(string value)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Fills the mode's own roles first, then the shared roles whose names are not yet present,
        /// so a mode's text overrides the shared one for the same role.
        /// </summary>
        internal void Init(Model.IModeRoleTexts oldModeRoleTexts, Model.IRoleTextsCollection oldRoleTextsCollection)
        {
            Mode = oldModeRoleTexts.Mode;

            _roleTexts.Init(oldModeRoleTexts);
            _roleTexts.Init(oldRoleTextsCollection, true);
        }

        #region XmlSerialization

        protected override string XmlStartElementName => xmlSimpleModeRoleTexts;

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(xmlMode, Mode);
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            _roleTexts.WriteXml(writer);
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            Mode = reader.GetAttribute(xmlMode);
        }

        /// <summary>
        /// Reads the inner collection after the base elements, in the same order WriteXmlElements
        /// writes them.
        /// </summary>
        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            _roleTexts.ReadXml(reader);
        }

        internal static SimpleModeRoleTexts GetModeRoleTextsAhead(XmlReader reader, RoleTextsOwner owner)
        {
            return (reader.IsStartElement(xmlSimpleModeRoleTexts)) ? new SimpleModeRoleTexts(owner) : null;
        }

        /// <summary>
        /// Reads the role texts directly, with no SimpleModeRoleTexts wrapper around them.
        /// </summary>
        internal void ReadSimpleTextCollection(XmlReader reader)
        {
            _roleTexts.ReadXml(reader);
        }

        #endregion

    }

    internal class SimpleModeRoleTextsCollection : IdentifiableSerializableMetaEntityScopeCollection<SimpleModeRoleTexts, ISimpleModeRoleTexts>, ISimpleModeRoleTextsCollection
    {
        private Model.IModeRoleTextsCollection _oldModeRoleTexts;
        private Model.IRoleTextsCollection _oldRoleTexts;
        private RoleTextsOwner _owner;

        internal SimpleModeRoleTextsCollection(RoleTextsOwner owner)
        {
            _owner = owner;
        }


        /// <summary>
        /// Must run before Init(textType, modeTextTypes), which relies on the two old collections
        /// saved here. For each old mode it starts from the type already in modeTextTypes, or None
        /// if absent, lets UpdateEnumTextType adjust it from that mode's texts and writes it back.
        /// The dictionary therefore gains or updates one entry per old mode. The returned type is
        /// derived from the shared role texts alone, starting at None.
        /// </summary>
        internal EnumTextType DetermineEnumTextType(Model.IModeRoleTextsCollection oldModeRoleTexts, Dictionary<string,EnumTextType> modeTextTypes, Model.IRoleTextsCollection oldRoleTexts)
        {
            _oldModeRoleTexts = oldModeRoleTexts;
            _oldRoleTexts = oldRoleTexts;

            EnumTextType textType = EnumTextType.None;
            // oldModeRoleTexts must be non-null here, since foreach walks it directly.
            foreach (Model.IModeRoleTexts oldModeRoleText in oldModeRoleTexts)
            {
                EnumTextType modeTextType = EnumTextType.None;
                if (modeTextTypes.ContainsKey(oldModeRoleText.Mode))
                {
                    modeTextType = modeTextTypes[oldModeRoleText.Mode];
                }

                SimpleRoleTextsCollection.UpdateEnumTextType(oldModeRoleText, ref modeTextType);
                modeTextTypes[oldModeRoleText.Mode] = modeTextType;
            }

            SimpleRoleTextsCollection.UpdateEnumTextType(_oldRoleTexts, ref textType);
            return textType;
        }

        internal void Init(EnumTextType textType, Dictionary<string,EnumTextType> modeTextTypes)
        {
            // Does nothing when DetermineEnumTextType has not run or was given null old mode
            // texts.
            if (_oldModeRoleTexts != null)
            {
                Init(_oldModeRoleTexts, textType, modeTextTypes);
            }
        }

        internal void Init(Model.IModeRoleTextsCollection oldTexts, EnumTextType textType, Dictionary<string,EnumTextType> modeTextTypes)
        {
            foreach (Model.IModeRoleTexts filledTexts in oldTexts)
            {
                // Only modes recorded as Simple are copied; a mode absent from the dictionary or
                // carrying another type is skipped. For example, {A: Simple, B: Composed} copies A
                // only.
                if (modeTextTypes.ContainsKey(filledTexts.Mode) && modeTextTypes[filledTexts.Mode] == EnumTextType.Simple)
                {
                    var modeTexts = new SimpleModeRoleTexts(_owner);
                    modeTexts.Init(filledTexts, _oldRoleTexts);
                    Add(modeTexts);
                }
            }
            
            // Missing modes are filled only when at least one mode was copied and shared role
            // texts exist. In that case each mode of a MultiModePreparedDatamodel without an entry
            // receives the shared texts, provided there are more modes than entries.
            if (Count > 0 && _oldRoleTexts!= null && _oldRoleTexts.Count > 0)
            {
                var mmModel = MetaEntity as MultiModePreparedDatamodel;
                if (mmModel != null)
                {
                    IModeCollection allModes = mmModel.Modes;
                    if (allModes.Count > Count)
                    {
                        foreach (var mode in allModes)
                        {
                            if (! IndexOf(mode.Name).IsValidIdx())
                            {
                                var modeText = new SimpleModeRoleTexts(_owner) { MetaEntity = MetaEntity as PreparedMetaEntity, ObjectScope = ObjectScope, Mode = mode.Name };
                                (modeText.RoleTexts as SimpleRoleTextsCollection).Init(_oldRoleTexts);
                                Add(modeText);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies every old mode entry regardless of text type and without using the old
        /// collections stored by DetermineEnumTextType.
        /// </summary>
        internal void Init(Model.IModeRoleTextsCollection oldModeRoleTexts, Model.IRoleTextsCollection oldRoleTexts)
        {
            foreach (Model.IModeRoleTexts oldModeText in oldModeRoleTexts)
            {
                SimpleModeRoleTexts specialAnswersTexts = new SimpleModeRoleTexts(_owner);
                specialAnswersTexts.Init(oldModeText, oldRoleTexts);
                Add(specialAnswersTexts);
            }
        }

        #region XmlSerialization

        protected override SimpleModeRoleTexts GetNextItem(XmlReader reader)
        {
            // Passes the owner on, so every entry read from XML builds its inner collection for
            // the same owner.
            return SimpleModeRoleTexts.GetModeRoleTextsAhead(reader, _owner);
        }

        protected override string XmlStartElementName => "SimpleModeRoleTextsCollection";

        #endregion

        #region ISpecialAnswersTextsCollection

        int ISimpleModeRoleTextsCollection.Count => Count;

        ISimpleModeRoleTexts ISimpleModeRoleTextsCollection.this[int index] => this[index];

        #endregion

    }
}
