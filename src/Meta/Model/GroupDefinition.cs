/*
 * Models a group: a name scope that may contain checks, externals, fields, groups, locals and
 * constants, and that carries role texts and mode role texts in child slots 0 and 1. These two
 * collections are written, read and validated after the base's own start children. Validation
 * flags contained definitions whose names are already defined in the group's enclosing definitions
 * context or, recursively, in that of any enclosing group. Its empty local route type name passes
 * its parent's route type name through unchanged.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
    internal class GroupDefinition : NameScopeDefinition, IGroupDefinition2
    {
        public GroupDefinition()
            : base()
        {
            // Restricts which kinds of definition this group's collection accepts.
            definitions.AllowedElements = new DefinitionStructure[] { DefinitionStructure.Check, DefinitionStructure.External, DefinitionStructure.Field, DefinitionStructure.Group, 
                DefinitionStructure.Local, DefinitionStructure.Constant };
            roleTextsCollection = new RoleTextsCollection(RoleTextsOwner.Group);
            // Unlike a field, which passes itself, a group gives its role texts its own
            // definitions collection as their context.
            roleTextsCollection.SetDefinitionsContext(definitions);
            modeRoleTextsCollection = new ModeRoleTextsCollection(RoleTextsOwner.Group);
            modeRoleTextsCollection.SetDefinitionsContext(definitions);
        }

        /// <summary>
        /// 2 is just past the two role text slots 0 and 1 that this class uses.
        /// </summary>
        override protected int StartChildIndex
        {
            get
            {
                return 2;
            }
        }

        private RoleTextsCollection roleTextsCollection
        {
            get { return _children.GetItem(0) as RoleTextsCollection; }
            set { _children.SetItem(0, value); }
        }

        private ModeRoleTextsCollection modeRoleTextsCollection
        {
            get { return _children.GetItem(1) as ModeRoleTextsCollection; }
            set { _children.SetItem(1, value); }
        }

        public override DefinitionStructure DefinitionStructure
        {
            get
            {
                return DefinitionStructure.Group;
            }
        }

        public IRoleTextsCollection RoleTextsCollection
        {
            get
            {
                return roleTextsCollection;
            }
        }

        public IModeRoleTextsCollection ModeRoleTextsCollection
        {
            get
            {
                return modeRoleTextsCollection;
            }
        }

        #region Write/Read xml
        /// <summary>
        /// The order here is base start children, then role texts, then mode role texts;
        /// ReadStartChildren must follow the same order.
        /// </summary>
        protected internal override void WriteStartChildren(XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteStartChildren(writer, settings);
            roleTextsCollection.WriteXml(writer, settings, true);
            modeRoleTextsCollection.WriteXml(writer, settings, true);
        }

        /// <summary>
        /// As in the element readers, | ensures all three readers run, and the result is true if
        /// any of them returns true.
        /// </summary>
        protected internal override bool ReadStartChildren(XmlReader reader)
        {
            return base.ReadStartChildren(reader) | roleTextsCollection.ReadXml(reader, true)
                | modeRoleTextsCollection.ReadXml(reader, true);
        }

        #endregion Write/Read xml

        protected override void ValidateStartChildren()
        {
            base.ValidateStartChildren();

            // Validate embedding of role texts in group
            ValidateChild(RoleTextsCollection, "RoleTextsCollection", 0);

            // Validate embedding of mode specific role texts in group
            ValidateChild(ModeRoleTextsCollection, "ModeRoleTextsCollection", 1);
        }

        /// <summary>
        /// GetDefinition searches the group's own DefinitionsContext, which is the collection that
        /// holds the group. So a contained definition is flagged when its name is already used
        /// alongside the group or in an enclosing group's context.
        /// </summary>
        protected override void ValidateDefinitions()
        {
            base.ValidateDefinitions();

            for ( int i = 0; i < definitions.Count; i++ )
            {
                MetaDefinition md = definitions.GetItem(i);
                if ( ContextDefinesName(md.Name) )
                {
                    md.ValidationErrors.Add(new ValidationError("Identifier already used", "msgDuplicateIdentifier"));
                    definitions.AddChildNotValidError(i);
                }
            }
        }

        /// <summary>
        /// This method checks whether there are definitions in the definitions context or one of 
        /// its parent definitions contexts that are using the given name.
        /// </summary>
        /// <param name="name">The name searched in all reachable definitions contexts</param>
        /// <returns>True iff at least one reachable definitions context uses the name</returns>
        internal bool ContextDefinesName(string name)
        {
            // Only whether a definition is found matters; the library name is received and then
            // ignored.
            string libraryName;
            
            // Ask the definitions context if it defines the name.
            if ( GetDefinition(name, DefinitionKind.Object, false, out libraryName) != null )
                return true;

            // Ask the parent definitions context recursively if it defines the name.
            return (DefinitionOwner is GroupDefinition && (DefinitionOwner as GroupDefinition).ContextDefinesName(name));
        }

        /// <summary>
        /// Unlike an array field, a group always adds exactly one path, its own name, bound to its
        /// scope.
        /// </summary>
        internal void AddToLocalRoutePath(AtomicRoutePathCollection paths)
        {
			AtomicNameExpression groupDefinitionExpression = ExpressionUtil.CreateNameExpression(Name) as AtomicNameExpression;
			groupDefinitionExpression.SetDataModelContext(MainContext);
			groupDefinitionExpression.SetDefinitionsContext(DefinitionsContext);
			groupDefinitionExpression.Validate();
            paths.Add(new AtomicRoutePath(groupDefinitionExpression, true));
        }

        /// <summary>
        /// Empty, so RouteTypeName for a group equals its parent's route type name and groups never
        /// appear as a segment in the route type names of their members.
        /// </summary>
        internal override string LocalRouteTypeName
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
