/*
 * Keeps role texts per survey mode: each ModeRoleTexts pairs a mode name, which is its key, with a
 * RoleTextsCollection, and ModeRoleTextsCollection fills a list of these from an older model or
 * from XML. MetaEntity and ObjectScope set on a ModeRoleTexts are pushed down to its inner
 * collection, so the role texts share its context. When the owning meta entity is a multi-mode
 * datamodel, modes that the old data did not cover are added with copies of the mode-independent
 * role texts. The RoleTextsOwner given at construction is passed to every inner collection, where
 * it picks the default role.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    using System;
    using System.Xml;

    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Meta.Runtime.Types;
    using PritaNor.Blaise.Shared.Collections;
    using IModeCollection = PritaNor.Blaise.Meta.Runtime.IModeCollection;

    internal class ModeRoleTexts : MetaEntityScopeItem, IIdentifiableObject, IModeRoleTexts
    {
        private string _mode;
        private RoleTextsCollection _roleTexts;
        private RoleTextsOwner _owner;

        private const string xmlElementName = "ModeRoleTexts";
        private const string xmlMode = "Mode";

        internal ModeRoleTexts(RoleTextsOwner owner)
        {
            _mode = string.Empty;
            _owner = owner;
            _roleTexts = new RoleTextsCollection(owner);
        }

        /// <summary>
        /// Setting the meta entity also sets it on the inner role texts, so role texts created or
        /// read afterwards see the same entity; ObjectScope below works the same way.
        /// </summary>
        public override BasePreparedMetaEntity MetaEntity
        {
            get => base.MetaEntity;
            set
            {
                base.MetaEntity = value;
                _roleTexts.MetaEntity = value;
            }
        }

        public override IObjectScope ObjectScope
        {
            get => base.ObjectScope;
            set
            {
                base.ObjectScope = value;
                _roleTexts.ObjectScope = value;
            }
        }


        /// <summary>
        /// Takes the mode from the old entry, then fills role texts in two passes. The first pass
        /// adds the mode entry's own roles. The second adds, from the general old collection, only
        /// the roles not already present, so a mode-specific text wins over the shared one.
        /// MetaEntity and ObjectScope are copied to the inner collection first, because its Init
        /// hands them to each new RoleTexts.
        /// </summary>
        internal void Init(Model.IModeRoleTexts oldModeRoleTexts, Model.IRoleTextsCollection oldRoleTexts)
        {
            Mode = oldModeRoleTexts.Mode;

            _roleTexts.MetaEntity = MetaEntity;
            _roleTexts.ObjectScope = ObjectScope;
            _roleTexts.Init(oldModeRoleTexts);
            _roleTexts.Init(oldRoleTexts, true);
        }

        #region IModeRoleTexts

        public string Mode
        {
            get => _mode;
            internal set => _mode = value ;
        }

        public IRoleTextsCollection RoleTexts
        {
            get => _roleTexts;
            internal set => _roleTexts = value as RoleTextsCollection;
        }

        public string Key => Mode;

        public void SetKey(string value)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region XmlSerialization

        protected override string XmlStartElementName => xmlElementName;

        internal static bool GetModeRoleTextsAhead(XmlReader reader)
        {
            return reader.IsStartElement(xmlElementName);
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(xmlMode, Mode);
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            Mode = reader.GetAttribute(xmlMode);
        }

        /// <summary>
        /// The inner collection is read after the base elements, matching the order
        /// WriteXmlElements uses; changing the order on one side only would break reading of stored
        /// XML.
        /// </summary>
        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            _roleTexts.ReadXml(reader);
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            _roleTexts.WriteXml(writer);
        }


        #endregion

    }

    internal class ModeRoleTextsCollection : IdentifiableSerializableMetaEntityScopeCollection<ModeRoleTexts, IModeRoleTexts>, IModeRoleTextsCollection
    {
        private RoleTextsOwner _owner;

        internal ModeRoleTextsCollection(RoleTextsOwner owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Nothing is added when the old mode collection is null, even if shared old role texts
        /// exist; missing modes are filled only after all old mode entries have been added.
        /// </summary>
        internal void Init(Model.IModeRoleTextsCollection oldModeRoleTextsCollection, Model.IRoleTextsCollection oldRoleTextsCollection)
        {
            if (oldModeRoleTextsCollection != null)
            {
                foreach (Model.IModeRoleTexts oldModeRoleText in oldModeRoleTextsCollection)
                {
                   // Each entry gets this collection's MetaEntity cast to PreparedMetaEntity (null
                   // for any other kind) and its ObjectScope before Init, since Init passes both
                   // on to the role texts.
                   var modeRoleText = new ModeRoleTexts(_owner){ MetaEntity = MetaEntity as PreparedMetaEntity, ObjectScope = ObjectScope };
                   modeRoleText.Init(oldModeRoleText, oldRoleTextsCollection);
                   Add(modeRoleText);
                }

                AddMissingModes(oldRoleTextsCollection);
            }           
        }

        /// <summary>
        /// Adds one entry for each mode of the multi-mode datamodel that has none yet, filled with
        /// all shared old role texts; e.g. modes A, B and C with an entry only for A gain entries B
        /// and C. Nothing happens when the shared texts are null or empty, when the meta entity is
        /// not a MultiModePreparedDatamodel, or when there are no more modes than entries.
        /// </summary>
        private void AddMissingModes(Model.IRoleTextsCollection oldRoleTextsCollection)
        {
            if (oldRoleTextsCollection != null && oldRoleTextsCollection.Count > 0)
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
                                var modeText = new ModeRoleTexts(_owner) { MetaEntity = MetaEntity as PreparedMetaEntity, ObjectScope = ObjectScope, Mode = mode.Name };
                                (modeText.RoleTexts as RoleTextsCollection).Init(oldRoleTextsCollection);
                                Add(modeText);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies an old mode entry only when its text is composed, either because textType is
        /// Composed or because hasGetTextType reports Composed for that mode. Missing modes are
        /// filled only when textType itself is Composed, so a mode that is composed only in its own
        /// right leaves the other modes out.
        /// </summary>
        internal void Init(Model.IModeRoleTextsCollection oldModeRoleTextsCollection, EnumTextType textType, IHasGetTextType hasGetTextType, Model.IRoleTextsCollection oldRoleTextsCollection)
        {
            if (oldModeRoleTextsCollection != null)
            {
                foreach (var filledTextEntry in oldModeRoleTextsCollection)
                {
                    if (textType == EnumTextType.Composed || (hasGetTextType != null && hasGetTextType.GetTextType(filledTextEntry.Mode) == EnumTextType.Composed))
                    {
                        var oldModeRoleTexts = new ModeRoleTexts(_owner) { MetaEntity = MetaEntity as PreparedMetaEntity, ObjectScope = ObjectScope };
                        oldModeRoleTexts.Init(filledTextEntry, oldRoleTextsCollection);
                        Add(oldModeRoleTexts);
                    }
                }

                if (textType == EnumTextType.Composed)
                {
                    AddMissingModes(oldRoleTextsCollection);
                }
            }
        }

        #region XmlSerialization

        protected override ModeRoleTexts GetNextItem(XmlReader reader)
        {
            // Creates a blank entry with this collection's owner when the reader is on a
            // ModeRoleTexts element; null ends the item loop.
            return ModeRoleTexts.GetModeRoleTextsAhead(reader) ? new ModeRoleTexts(_owner) : null;
        }

        protected override string XmlStartElementName => "ModeRoleTextsCollection";

        #endregion

        #region IModeRoleTextsCollection

        int IModeRoleTextsCollection.Count => Count;

        IModeRoleTexts IModeRoleTextsCollection.this[int index] => this[index];

        #endregion
    }
}
