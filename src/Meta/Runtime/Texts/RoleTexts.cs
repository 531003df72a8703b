/*
 * Binds one role name, which is its key, to a TextCollection of texts. The meta entity and object
 * scope set on it are pushed to each text already in the collection, and Init copies them to the
 * collection before filling it. The item is stored as a RoleTexts element with a Role attribute
 * and the text collection inside. ReadTextCollection also lets a bare text collection be read into
 * it without that wrapper. Only roles whose texts are composed feed the checksum.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    using System;
    using System.Xml;

    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Meta.Runtime.Types;
    using PritaNor.Blaise.Shared.Collections;
    using Checksum = PritaNor.Blaise.Meta.Runtime.Checksum;

    internal class RoleTexts : MetaEntityScopeItem, IIdentifiableObject, IRoleTexts
    {
        private string _role;
        private TextCollection _texts;

        #region xmlStrings
        private const string xmlRoleTexts = "RoleTexts";
        private const string xmlRole = "Role";
        #endregion

        internal RoleTexts()
        {
            _role = string.Empty;
            _texts = new TextCollection();
        }

        /// <summary>
        /// The setter walks the texts present at that moment; texts added afterwards do not receive
        /// the value through this path. The same holds for ObjectScope below.
        /// </summary>
        public override BasePreparedMetaEntity MetaEntity
        {
            get { return base.MetaEntity; }
            set
            {
                base.MetaEntity = value;
                foreach (Text text in _texts)
                {
                    text.MetaEntity = value;
                }
            }
        }

        public override IObjectScope ObjectScope
        {
            get { return base.ObjectScope; }
            set
            {
                base.ObjectScope = value;
                foreach (Text text in _texts)
                {
                    text.ObjectScope = value;
                }
            }
        }

        /// <summary>
        /// The collection gets the entity and scope before its own Init runs, so the texts created
        /// there can pick them up.
        /// </summary>
        internal void Init(Model.IRoleTexts oldRoleTexts)
        {
            Role = oldRoleTexts.Role;

            _texts.MetaEntity = MetaEntity;
            _texts.ObjectScope = ObjectScope;
            _texts.Init(oldRoleTexts);
        }

        #region IRoleTexts

        public string Role
        {
            get { return _role; }
            internal set { _role = value; }
        }

        public ITextCollection Texts
        {
            get { return _texts; }
            internal set { _texts = value as TextCollection; }
        }

        #endregion

        #region IIdentifiableObject
        public string Key => this.Role;

        public void SetKey(string value)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region XmlSerialization

        protected override string XmlStartElementName => xmlRoleTexts;

        internal static RoleTexts GetRoleTextsAhead(XmlReader reader)
        {
            return (reader.IsStartElement(xmlRoleTexts)) ? new RoleTexts() : null;
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(xmlRole, Role);
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            Role = reader.GetAttribute(xmlRole);
        }

        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            _texts.ReadXml(reader);
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            _texts.WriteXml(writer);
        }

        #endregion

        #region Checksum
        /// <summary>
        /// Contributes the role name and then its texts only when the collection contains composed
        /// texts, so a role holding only plain texts leaves the checksum unchanged. The order, role
        /// first and texts second, is part of the resulting value.
        /// </summary>
        internal void UpdateChecksum(Checksum checksum)
        {
            if (_texts.ContainsComposedTexts)
            {
                checksum.Next(Role);
                _texts.UpdateChecksum(checksum);
            }
        }
        #endregion

        /// <summary>
        /// Reads a text collection directly into this item; RoleTextsCollection.ReadXml uses this
        /// when the XML holds a text collection with no RoleTexts wrapper.
        /// </summary>
        internal void ReadTextCollection(XmlReader reader)
        {
            _texts.ReadXml(reader);
        }

        internal bool ContainsComposedTexts
        {
            get { return _texts.ContainsComposedTexts; }
        }

    }
}
