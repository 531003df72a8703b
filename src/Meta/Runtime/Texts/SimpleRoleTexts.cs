namespace PritaNor.Blaise.Meta.Runtime.Texts
{
	using System;
	using System.Xml;

	using PritaNor.Blaise.Meta.Model;
	using PritaNor.Blaise.Meta.Runtime.Types;
    using PritaNor.Blaise.Shared.Collections;

	/// <summary>
	/// Texts for a particular role
	/// </summary>
	internal class SimpleRoleTexts : MetaEntityScopeItem, IIdentifiableObject, ISimpleRoleTexts
	{
		private string _role;
		private SimpleTextCollection _texts;
        private const string xmlRole = "Role";
        private const string xmlSimpleRoleTexts = "SimpleRoleTexts";

        internal SimpleRoleTexts()
		{
			// An empty role rather than null, so Key can be used for lookup before Init or ReadXml
			// assigns one.
			_role = string.Empty;
			_texts = new SimpleTextCollection();
		}

        /// <summary>
        /// The role that the text is intended for
        /// </summary>
        public string Role
        {
            get { return _role; }
            internal set { _role = value; }
        }

        public ISimpleTextCollection Texts
        {
            get { return _texts; }
            // A value of any other ISimpleTextCollection implementation ends up as null here, and
            // the XML read and write paths would then fail on it.
            internal set { _texts = value as SimpleTextCollection; }
        }

        /// <summary>
        /// Implementation of the interface <see cref="IIdentifiableObject"/>
        /// </summary>
        public string Key
        {
            // The role is the identity within a SimpleRoleTextsCollection, so two entries with the
            // same role compete for one key.
            get { return Role; }
        }

        /// <summary>
        /// Implementation of the interface <see cref="IIdentifiableObject"/>
        /// </summary>
        public void SetKey(string value)
        {
            throw new NotImplementedException();
        }

		internal void Init(Model.IRoleTexts oldTexts)
		{
			// The role is set first, then the texts are converted from the old role's texts; this
			// throws ArgumentException when any of those texts is not constant.
			Role = oldTexts.Role;
			_texts.Init(oldTexts);
		}

        protected override string XmlStartElementName
        {
            get { return xmlSimpleRoleTexts; }
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(xmlRole, Role);
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            _texts.WriteXml(writer);
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // GetAttribute returns null when the Role attribute is absent, so Role can be null
            // after reading.
            Role = reader.GetAttribute(xmlRole);
        }

        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);

            _texts.ReadXml(reader);
        }

        /// <summary>
        /// Only peeks at the start element and never consumes it; the caller's collection reader
        /// reads the item afterwards.
        /// </summary>
        internal static SimpleRoleTexts GetRoleTextsAhead(XmlReader reader)
        {
            if (reader.IsStartElement(xmlSimpleRoleTexts))
            {
                return new SimpleRoleTexts();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Called directly from a SimpleRoleTextsCollection to read the SimpleTextCollection
        /// (which seems to assume it's within some kind of other element).
        ///
        /// This function is only used from SimpleRoleTextsCollection.ReadXml, which reads the legacy format.
        /// </summary>
        internal void ReadSimpleTextCollection(XmlReader reader)
        {
            // Reads the text collection without a surrounding SimpleRoleTexts element, so Role
            // must be assigned by the caller.
            _texts.ReadXml(reader);
        }
    }
}
