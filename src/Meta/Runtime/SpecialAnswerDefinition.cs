/*
 * Special answer as stored in prepared metadata: a name, plain role texts and optional per-mode
 * role texts. Init copies all three from the model's special answer. Serialization writes the Name
 * attribute, then the base elements, the plain texts and the mode texts, and reads them back in
 * the same order. Setting MetaEntity also sets it on both text collections. Key is the name, so
 * collections find the definition by name, and SetKey throws NotImplementedException.
 */
using System;
using PritaNor.Blaise.Meta.Runtime.Internal;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.RoutePaths;

namespace PritaNor.Blaise.Meta.Runtime
{
    internal class SpecialAnswerDefinition : MetaEntityItem, IMultiModeSpecialAnswerDefinition, Shared.Collections.IIdentifiableObject
    {
        #region Private fields

        /// <summary>
        /// Both text collections are created in the constructor and are never null afterwards.
        /// </summary>
        private SimpleRoleTextsCollection _roleTexts;
        private SimpleModeRoleTextsCollection _modeRoleTexts;
        private string _name;

        #endregion

        #region Public properties

        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }

        #endregion

        #region Object lifecycle methods

        internal SpecialAnswerDefinition()
            : base()
        {
            _roleTexts = new SimpleRoleTextsCollection(Runtime.Texts.RoleTextsOwner.SpecialAnswer);
            _modeRoleTexts = new SimpleModeRoleTextsCollection(Runtime.Texts.RoleTextsOwner.SpecialAnswer);

        }

        /// <summary>
        /// The plain role texts are always filled from the model. If the model has mode texts,
        /// the mode texts are built as well, and the plain role texts are passed along with them.
        /// </summary>
        internal void Init(Model.ISpecialAnswer oldDef)
        {
            Name = oldDef.Name;
            // When the model has no mode texts, _modeRoleTexts stays empty, and
            // SpecialAnswerDefinitionView then finds no entry for any mode and falls back to the
            // plain texts.
            if (oldDef.ModeRoleTextsCollection.Count == 0)
            {
                _roleTexts.Init(oldDef.RoleTextsCollection, false);
            }
            else
            {
                _roleTexts.Init(oldDef.RoleTextsCollection, false);
                _modeRoleTexts.Init(oldDef.ModeRoleTextsCollection, oldDef.RoleTextsCollection);
            }
        }

        #endregion

        #region Public properties

        public ISimpleRoleTextsCollection RoleTexts
        {
            get { return _roleTexts; }
        }


        public ISimpleModeRoleTextsCollection ModeRoleTexts
        {
            get { return _modeRoleTexts; }
        }

        #endregion

        #region Inheritance Context

        public override BasePreparedMetaEntity MetaEntity
        {
            get
            {
                return base.MetaEntity;
            }
            set
            {
                // The owner is passed on to both text collections so that they resolve against the
                // same entity as the definition.
                base.MetaEntity = value;
                _roleTexts.MetaEntity = value;
                _modeRoleTexts.MetaEntity = value;
            }
        }

        #endregion

        #region Serializable overrides

        #region Write methods

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            // Plain texts come before mode texts; ReadXmlElements reads them in this same order.
            _roleTexts.WriteXml(writer);
            _modeRoleTexts.WriteXml(writer);
        }

        #endregion

        #region Read methods

        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            // Must match the order used by WriteXmlElements.
            _roleTexts.ReadXml(reader);
            _modeRoleTexts.ReadXml(reader);
        }

        #endregion

        #region Implemented interfaces

        public string Key
        {
            // The name is the lookup key, so the name indexers of the collections find the
            // definition by its Name.
            get { return Name; }
        }

        public void SetKey(string value)
        {
            // The key can only change through Name's internal setter.
            throw new NotImplementedException();
        }

        #endregion

        #region XML

        const string XmlElementName = "SpecialAnswerDefinition",
                     xmlName = "Name";

        protected override string XmlStartElementName
        {
            get { return XmlElementName; }
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            // Writes only the Name attribute and does not call the base method; ReadXmlAttributes
            // likewise reads only Name.
            writer.WriteAttributeString(xmlName, Name);
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // GetAttribute returns null when the attribute is absent, so Name is then null.
            this.Name = reader.GetAttribute(xmlName);
        }

        static internal SpecialAnswerDefinition SpecialAnswerDefinitionAhead(XmlReader reader)
        {
            // Returns an empty definition for the caller to fill from XML, or null when the reader
            // is not on this element, which tells SpecialAnswerDefinitionCollection.GetNextItem
            // that no item follows.
            if (reader.IsStartElement(XmlElementName))
                return new SpecialAnswerDefinition();
            return null;
        }

        #endregion

        #endregion
    }
}
