/*
 * Holds role texts, keyed by role, that are either converted from an older model role-text
 * collection or read from XML. A caller first runs DetermineEnumTextType, which stores the old
 * collection and folds the texts of every role into a None, Simple or Composed result. It later
 * calls the parameterless Init to build one SimpleRoleTexts per old role. ReadXml also accepts a
 * bare SimpleTextCollection element and wraps it in a single entry under the owner's default role.
 * GetTextCollection looks up that same default role to hand back its texts.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
	using System.Xml;

	using PritaNor.Blaise.Meta.Model;
	using PritaNor.Blaise.Meta.Runtime.Types;

    /// <summary>
    /// A collection of role texts, one for each distinct role
    /// </summary>
    internal class SimpleRoleTextsCollection : IdentifiableSerializableMetaEntityScopeCollection<SimpleRoleTexts, ISimpleRoleTexts>, ISimpleRoleTextsCollection
    {
        private const string xmlElement = "SimpleRoleTextsCollection";

        /// <summary>
        /// Set by DetermineEnumTextType and used by the parameterless Init; while it is still null,
        /// that Init adds nothing.
        /// </summary>
        private Model.IRoleTextsCollection _oldRoleTexts;
        /// <summary>
        /// Passed to RoleTextsCollection.GetDefaultRole to pick the role name used both for legacy
        /// reads and for GetTextCollection.
        /// </summary>
        private RoleTextsOwner _owner;

        /// <summary>
        /// Constructor used by a owner (a normal type for array role texts or a primitive type for categorical role texts)
        /// </summary>
        internal SimpleRoleTextsCollection(RoleTextsOwner owner)
        {
            _owner = owner;
        }

        internal EnumTextType DetermineEnumTextType(Model.IRoleTextsCollection oldRoleTexts)
        {
            _oldRoleTexts = oldRoleTexts;
            // Starts at None so that the first text's kind is taken as it is; for example, one
            // constant text and one non-constant text end as Composed.
            EnumTextType result = EnumTextType.None;
            UpdateEnumTextType(oldRoleTexts, ref result);
            return result;
        }

        internal static void UpdateEnumTextType(Model.IRoleTextsCollection oldRoleTexts, ref EnumTextType result)
        {              
            // Every text of every role goes through the same merge. The result never moves back
            // from Composed, and with no roles or texts it stays None.
            foreach (Model.IRoleTexts roleText in oldRoleTexts)
            {                
                SimpleTextCollection.UpdateEnumTextType(roleText, ref result);
            }
        }

        /// <summary>
        /// Set the texts according to options that were given when calling DetermineEnumTextType
        /// </summary>
        internal void Init()
        {
            if (_oldRoleTexts != null)
            {
                Init(_oldRoleTexts);
            }
        }

        internal void Init(Model.IRoleTextsCollection oldRoleTexts, bool onlyNewRoles = false)
        {
            foreach (Model.IRoleTexts roleText in oldRoleTexts)
            {
                // Lookup is by role, which is the Key of SimpleRoleTexts; with onlyNewRoles set,
                // roles already present are skipped, so only missing roles are added.
                if (!onlyNewRoles || IndexOf(roleText.Role) < 0)
                {
                    SimpleRoleTexts roleTexts = new SimpleRoleTexts();
                    roleTexts.Init(roleText);
                    Add(roleTexts);
                }
            }
        }

        protected override SimpleRoleTexts GetNextItem(XmlReader reader)
        {
            return SimpleRoleTexts.GetRoleTextsAhead(reader);
        }

        protected override string XmlStartElementName
        {
            get { return xmlElement; }
        }

        #region Read from legacy xml files
        public override bool ReadXml(XmlReader reader, bool isOptional)
        {
            // Legacy files put a SimpleTextCollection where this element would be; Clear drops any
            // existing entries, and the texts become the only entry, under the default role.
            if (SimpleTextCollection.IsSimpleTextCollectionAhead(reader))
            {
                Clear();
                SimpleRoleTexts roleTexts = new SimpleRoleTexts();
                roleTexts.Role = RoleTextsCollection.GetDefaultRole(_owner, xmlElement);
                roleTexts.ReadSimpleTextCollection(reader);
                Add(roleTexts);
                return true;
            }
            else
            {
                // Otherwise the regular SimpleRoleTextsCollection element is read by the base
                // class, which asks GetNextItem for each child.
                return base.ReadXml(reader, isOptional);
            }
        }
        #endregion

        internal ISimpleTextCollection GetTextCollection()
        {
            // If the default role is missing, a new empty collection that shares this MetaEntity
            // and ObjectScope is returned, and it is not added here.
            int index = IndexOf(RoleTextsCollection.GetDefaultRole(_owner, xmlElement));
            if (index >= 0)
            {
                return this[index].Texts;
            }
            else
            {
                return new SimpleTextCollection { MetaEntity = MetaEntity, ObjectScope = ObjectScope };
            }
        }

        internal static bool IsSimpleRoleTextsCollectionAhead(XmlReader reader)
        {
            return reader.IsStartElement(xmlElement);
        }




        #region ISimpleRoleTextsCollection Members

        int ISimpleRoleTextsCollection.Count
        {
            get { return base.Count; }
        }

        ISimpleRoleTexts ISimpleRoleTextsCollection.this[int index]
        {
            get { return base[index]; }
        }

        #endregion
    }
}
