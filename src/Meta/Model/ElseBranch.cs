/*
 * Models the else part of a conditional as a meta object with two child slots: slot 0 holds the
 * role texts and slot 1 holds the statement list. Context changes, XML reading and writing,
 * validation and route and check queries are all passed on to these two children. Role texts are
 * always handled before statements.
 */
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Meta.Model.Statements;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Model
{
    internal class ElseBranch : MetaObject, IElseBranch
    {
        private const string XmlElseName = "Else";

        /// <summary>
        /// Stored in child slot 0 of _children. The getter yields null if that slot holds anything
        /// other than a RoleTextsCollection. Validate uses the same index.
        /// </summary>
        private RoleTextsCollection roleTexts
        {
            get
            {
                return _children.GetItem(0) as RoleTextsCollection;
            }
            set
            {
                _children.SetItem(0, value);
            }
        }

        /// <summary>
        /// Stored in child slot 1 of _children. Validate and AddToLocalRoutePath refer to it by
        /// that index.
        /// </summary>
        private StatementCollection statements
        {
            get
            {
                return _children.GetItem(1) as StatementCollection;
            }
            set
            {
                _children.SetItem(1, value);
            }
        }

        internal ElseBranch()
        {
            // InitChildren prepares the child slots before the two setters below write into them.
            InitChildren();
			statements = new StatementCollection();
			statements.SetDefinitionsContext(this.DefinitionsContext);

            roleTexts = new RoleTextsCollection(RoleTextsOwner.ElseBranch);
			roleTexts.SetDefinitionsContext(this.DefinitionsContext);
        }

        #region IElseBranch Members

        public IRoleTextsCollection RoleTexts
        {
            get { return roleTexts; }
        }

        public ITextCollection Texts
        {
            // Gives the default texts of the role-text collection, so Texts and RoleTexts share
            // one store.
            get { return roleTexts.GetDefaultTexts(); }
        }

        public IStatementCollection Statements
        {
            get { return statements; }
        }

        #endregion

        #region IBaseElseBranch Members
        internal bool GetDefinesRoute(List<IProcedureDefinition> procedures)
        {
            return statements.GetDefinesRoute(procedures);
        }

        internal bool GetDefinesChecks(List<IProcedureDefinition> procedures)
        {
            return statements.GetDefinesChecks(procedures);
        }

        #endregion

        #region MetaObject overrides

        protected internal override string XmlStartElementName
        {
            get { return XmlElseName; }
        }

        public override void SetDefinitionsContext(IDefinitionsContext value)
        {
            // Both children get the same definitions context as this branch, so names inside the
            // else part resolve in the same scope.
            base.SetDefinitionsContext(value);
            roleTexts.SetDefinitionsContext(value);
            statements.SetDefinitionsContext(value);
        }

        protected internal override void InitXmlElements()
        {
            base.InitXmlElements();
            // Empties the existing child collections rather than replacing them, so the objects in
            // slots 0 and 1 stay the same.
            roleTexts.Clear();
            statements.Clear();
        }

        protected internal override void WriteXmlElements(System.Xml.XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteXmlElements(writer, settings);

            // Role texts are written before statements, the same order in which ReadXmlElements
            // offers the reader to them.
            roleTexts.WriteXml(writer, settings, true);
            statements.WriteXml(writer, settings, true);
        }

        protected internal override bool ReadXmlElements(System.Xml.XmlReader reader)
        {
            // Uses | rather than || so each of the three readers is tried on every call. The
            // result is true when any of them consumed an element.
            return base.ReadXmlElements(reader) |
                roleTexts.ReadXml(reader, true) |
                statements.ReadXml(reader, true);
        }

        internal bool AddToLocalRoutePath(System.Collections.Generic.IDictionary<string, int> localValues, RouteGraph graph, RouteNodeCollection startNodes, ProcedureFieldNameCollection procedureFieldNames, RoutePathMode pathMode, string activeMode)
        {
            bool result = statements.AddToLocalRoutePath(localValues, graph, startNodes, procedureFieldNames, pathMode, activeMode);
            // Once the statements have added their route path, slot 1 is checked again.
            CheckChildIsValid(statements, "Statements", 1);
            return result;
        }
        public override void Validate()
        {
            base.Validate();
            ValidateChild(roleTexts, "RoleTexts", 0);
            ValidateChild(statements, "Statements", 1);
        }
        #endregion
    }
}
