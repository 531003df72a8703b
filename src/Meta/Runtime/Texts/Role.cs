/*
 * Describes named roles, each with a description and keyed by Name, together with a RoleCollection
 * that holds them. Roles are copied from an older model through Init or read from Role elements,
 * whose two attributes are written and read as a pair. GetRoleAhead lets the collection detect the
 * next Role element while reading.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    using System;
    using System.Xml;

    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Shared.Collections;

    internal class Role : SerializableObject, IIdentifiableObject, IRole
    {
        private string _name;
        private string _description;

        #region xmlStrings
        private const string xmlRole = "Role";
        private const string xmlName = "Name";
        private const string xmlDescription = "Description";
        #endregion

        /// <summary>
        /// Both values start as empty strings rather than null.
        /// </summary>
        internal Role()
        {
            _name = string.Empty;
            _description = string.Empty;
        }

        #region Init

        internal void Init(Model.IRole oldRole)
        {
            Name = oldRole.Name;
            Description = oldRole.Description;
        }

        #endregion

        #region IRole

        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            internal set { _description = value; }
        }

        #endregion

        #region IIdentifiableObject
        public string Key => this.Name;

        public void SetKey(string value)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region XmlSerialization

        protected override string XmlStartElementName => xmlRole;

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(xmlName, Name);
            writer.WriteAttributeString(xmlDescription, Description);
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // GetAttribute returns null for a missing attribute, so either value can become null
            // after reading.
            Name = reader.GetAttribute(xmlName);
            Description = reader.GetAttribute(xmlDescription);
        }

        internal static Role GetRoleAhead(XmlReader reader)
        {
            // Null means the reader is not on a Role element, which ends reading in the
            // collection.
            return reader.IsStartElement(xmlRole) ? new Role() : null;
        }

        #endregion
    }

    internal class RoleCollection : IdentifiableSerializableObjectCollection<Role, IRole>, IRoleCollection
    {
        /// <summary>
        /// Unlike LanguageCollection, this passes false as the second argument of the underlying
        /// IdentifiableCollection.
        /// </summary>
        internal RoleCollection() : base(new IdentifiableCollection<Role>(new System.Collections.Generic.List<Role>(), false))
        {
        }

        /// <summary>
        /// Copies every old role in order. An empty old collection gives an empty RoleCollection,
        /// whereas LanguageCollection adds a default item in that case.
        /// </summary>
        internal void Init(Model.IRoleCollection oldRoles)
        {
            foreach (Model.IRole oldRole in oldRoles)
            {
                Role role = new Role();
                role.Init(oldRole);
                Add(role);
            }
        }

        #region XmlSerialization

        protected override Role GetNextItem(XmlReader reader)
        {
            return Role.GetRoleAhead(reader);
        }

        protected override string XmlStartElementName => "RoleCollection";

        #endregion

        #region IRolesCollection

        int IRoleCollection.Count => Count;

        IRole IRoleCollection.this[int index] => this[index];

        #endregion
    }


}
