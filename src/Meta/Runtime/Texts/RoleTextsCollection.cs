/*
 * Holds the role texts of one owner, keyed by role name, and knows that owner's default role. It
 * is filled either from an older model's role texts, optionally skipping roles already present, or
 * from XML. When reading XML, a plain text collection found where a role texts collection is
 * expected is taken as the texts of the default role. GetTextCollection returns the default role's
 * texts, and the checksum and composed-text checks visit every role.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    using System.Linq;
    using System.Xml;

    using PritaNor.Blaise.Meta.ModelInfo;
    using PritaNor.Blaise.Meta.Model;

    using System;
    using PritaNor.Blaise.Meta.Runtime.Types;
    using PritaNor.Blaise.Shared.Collections;
    using Checksum = PritaNor.Blaise.Meta.Runtime.Checksum;

    internal class RoleTextsCollection : IdentifiableSerializableMetaEntityScopeCollection<RoleTexts, IRoleTexts>, IRoleTextsCollection
    {
        private RoleTextsOwner _owner;

        internal RoleTextsCollection(RoleTextsOwner owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// True for every owner except Group.
        /// </summary>
        internal bool WasTextCollection
        {
            get
            {
                switch (_owner)
                {
                    case RoleTextsOwner.Group: return false;
                    default: return true;
                }                
            }
        }

        /// <summary>
        /// Maps each owner to its default role name: Condition and ElseBranch share "Message", and
        /// Field and Group share "Question". Any other owner throws ArgumentException, with
        /// callerName in the message showing where the lookup came from.
        /// </summary>
        internal static string GetDefaultRole(RoleTextsOwner owner, string callerName = "")
        {
            switch (owner)
            {
                case RoleTextsOwner.Category: return "Category";
                case RoleTextsOwner.Datamodel: return "Title";
                case RoleTextsOwner.Condition:
                case RoleTextsOwner.ElseBranch: return "Message";
                case RoleTextsOwner.Field:
                case RoleTextsOwner.Group: return "Question";
                case RoleTextsOwner.SpecialAnswer: return "SpecialAnswer";
                default:
                    throw new System.ArgumentException(string.Format("{0}: Unexpected Owner {1}", callerName, owner));
            }

        }

        internal string DefaultRole => GetDefaultRole(_owner, "RoleTextsCollection");

        /// <summary>
        /// With onlyNewRoles false every old role is copied; with true a role is copied only when
        /// no entry of that name exists yet. For example, an existing Question entry plus old
        /// Question and Hint adds only Hint. A null old collection adds nothing.
        /// </summary>
        internal void Init(Model.IRoleTextsCollection oldRoleTextsCollection, bool onlyNewRoles = false)
        {
            if (oldRoleTextsCollection != null)
            {
                foreach (Model.IRoleTexts oldText in oldRoleTextsCollection)
                {
                    if (!onlyNewRoles || ! IndexOf(oldText.Role).IsValidIdx())
                    {
                        var text = new RoleTexts { MetaEntity = MetaEntity as PreparedMetaEntity, ObjectScope = ObjectScope };
                        text.Init(oldText);
                        Add(text);
                    }
                }
            }
        }

        #region XmlSerialization

        protected override RoleTexts GetNextItem(XmlReader reader)
        {
            return RoleTexts.GetRoleTextsAhead(reader);
        }

        protected override string XmlStartElementName => "RoleTextsCollection";

        public override bool ReadXml(XmlReader reader, bool isOptional)
        {
            // For every owner except Group, a TextCollection element at the reader's position
            // replaces all items with a single RoleTexts under the default role; a Field owner,
            // for example, ends up with one "Question" entry. Otherwise the normal element format
            // is read.
            if (WasTextCollection && TextCollection.IsTextCollectionAhead(reader))
            {
                Clear();
                var item = new RoleTexts { Role = DefaultRole };
                item.ReadTextCollection(reader);
                Add(item);
                return true;
            }
            return base.ReadXml(reader, isOptional);
        }

        internal ITextCollection GetTextCollection()
        {
            int idx = IndexOf(DefaultRole);
            if (idx.IsValidIdx())
            {
                return this[idx].Texts;
            }
            // Without a default-role entry, a new empty collection carrying this entity and scope
            // is returned. It is not added, so changes made to it are not kept here.
            return new TextCollection() { MetaEntity = MetaEntity, ObjectScope = ObjectScope };
        }

        internal bool ContainsComposedTexts 
        {
            // True when any role contains composed texts; false for an empty collection.
            get { return this.Any(item => (item as RoleTexts).ContainsComposedTexts); }
        }


        #endregion

        internal void UpdateChecksum(Checksum checksum)
        {
            // Visits roles in collection order, which fixes the order of their checksum
            // contributions.
            foreach (RoleTexts roletexts in this)
            {
                roletexts.UpdateChecksum(checksum);
            }
        }

        #region IIsTextsCollection

        int IRoleTextsCollection.Count => Count;

        IRoleTexts IRoleTextsCollection.this[int index] => this[index];

        #endregion

    }
}
