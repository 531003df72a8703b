/*
 * Models an if/then/else statement with a condition, a then branch and an else branch in child
 * slots 0 to 2. An else-if chain is stored as an else branch that holds a single nested
 * IfThenElseStatement marked IsElseIf. The statement is serialized to XML, leaving out empty
 * branches. While route paths are built, the condition can be evaluated for one active mode so
 * that only the branch actually taken is traversed; otherwise both branches start from the same
 * nodes and their results are merged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using PritaNor.Blaise.Meta.ValueTypes;
using XmlConvert = System.Xml.XmlConvert;


namespace PritaNor.Blaise.Meta.Model
{
    internal class IfThenElseStatement :
        Statement,
        IIfThenElseStatement
    {
        #region Nested types

        /// <summary>
        /// Classifies a function name for SimplifyForMode; None means the function is not treated
        /// as boolean logic.
        /// </summary>
        internal enum BoolFun {None, And, Or, Not}

        #endregion

        #region Constants

        const string XmlThenName = "Then";
        const string XmlIsElseIfName = "IsElseIf";

        #endregion

        #region Fields

        /// <summary>
        /// Affects only the XML attribute written for this statement; InsertElseIf sets it.
        /// </summary>
        bool _isElseIf;

        #endregion

        #region Object model

        private Condition condition
        {
            get
            {
                return _children.GetItem(0) as Condition;
            }
            set
            {
                _children.SetItem(0, value);
            }
        }

        private StatementCollection thenBranch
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

        private ElseBranch elseBranch
        {
            get
            {
                return _children.GetItem(2) as ElseBranch;
            }
            set
            {
                _children.SetItem(2, value);
            }
        }

        #endregion

        #region Constructor

        public IfThenElseStatement()
            : this(null)
        {
        }

        /// <summary>
        /// InsertElseIf passes the existing else branch here so it moves into the new nested
        /// statement unchanged; otherwise a fresh empty else branch is created.
        /// </summary>
        internal IfThenElseStatement(ElseBranch branch)
        {
            this.condition = new Condition();
            this.thenBranch = new StatementCollection();
            if(branch != null)
            {
                elseBranch = branch;
            }
            else
            {
                this.elseBranch = new ElseBranch();
            }
        }
        #endregion

        #region IIfThenElseStatement Members

        /// <summary>
        /// Turns "if A then X else Y" into "if A then X else (elseif ? then - else Y)". The new
        /// nested statement receives the old else branch and an empty condition. This statement
        /// gets a fresh else branch that holds only the nested statement. The nested statement is
        /// returned so the caller can fill in its condition and then branch.
        /// </summary>
        public IIfThenElseStatement InsertElseIf()
        {
            IfThenElseStatement elseIfStm = new IfThenElseStatement(elseBranch);
            elseIfStm.IsElseIf = true;
            this.elseBranch = new ElseBranch();
            this.elseBranch.SetDefinitionsContext(DefinitionsContext);
            this.elseBranch.Statements.Add(elseIfStm);
            return elseIfStm;
        }

        public override StatementStructure StatementStructure
        {
            get { return StatementStructure.IfThenElse; }
        }

        public IBaseCondition Condition
        {
            get { return this.condition; }
        }

        public IStatementCollection ThenBranch
        {
            get { return this.thenBranch; }
        }

        public IBaseElseBranch ElseBranch
        {
            get { return this.elseBranch; }
        }

        public bool IsElseIf
        {
            get
            {
                return _isElseIf;
            }
            set
            {
                _isElseIf = value;
            }
        }

        #endregion

        #region Object model methods

        /// <summary>
        /// Passes the context on to the condition and to both branches.
        /// </summary>
        public override void SetDefinitionsContext(IDefinitionsContext value)
        {
            base.SetDefinitionsContext(value);

            this.condition.SetDefinitionsContext(value);
            this.thenBranch.SetDefinitionsContext(value);
            this.elseBranch.SetDefinitionsContext(value);
        }

        /// <summary>
        /// Each child is validated under its slot number, so errors point to 0, 1 or 2.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            ValidateChild(this.Condition, "Condition", 0);
            ValidateChild(this.ThenBranch, "ThenBranch", 1);
            ValidateChild(this.ElseBranch, "ElseBranch", 2);
        }

        #endregion

        #region AtomicRouteNode methods

        /// <summary>
        /// True when either branch defines a route; the else branch is not asked once the then
        /// branch answers true.
        /// </summary>
        internal override bool GetDefinesRoute(List<IProcedureDefinition> procedures)
        {
            return this.thenBranch.GetDefinesRoute(procedures)
                || this.elseBranch.GetDefinesRoute(procedures);
        }

        internal override bool GetDefinesChecks(List<IProcedureDefinition> procedures)
        {
            return this.thenBranch.GetDefinesChecks(procedures)
                 || this.elseBranch.GetDefinesChecks(procedures);
        }

        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// The condition is always written, while empty then and else branches are left out.
        /// Reading relies on InitXmlElements having cleared them, so a missing element reads back
        /// as an empty branch.
        /// </summary>
        protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteXmlElements(writer, settings);

            this.Condition.WriteXml(writer, settings);

            if (this.ThenBranch.Count > 0)
            {
                writer.WriteStartElement(XmlThenName);
                this.ThenBranch.WriteXml(writer, settings);
                writer.WriteEndElement();                
            }
            if (this.ElseBranch.Statements.Count > 0)
            {
                this.ElseBranch.WriteXml(writer, settings);
            }
        }

        protected internal override void InitXmlElements()
        {
            base.InitXmlElements();
            this.ThenBranch.Clear();
            this.elseBranch.InitXmlElements();
        }

        /// <summary>
        /// The condition is read unconditionally. The result is true when the base read, the Then
        /// element or the else branch recognized anything.
        /// </summary>
        protected internal override bool ReadXmlElements(XmlReader reader)
        {
            bool recognized = base.ReadXmlElements(reader);

            this.condition.ReadXml(reader);
            if (reader.IsStartElement(XmlThenName))
            {
                recognized = true;
                reader.ReadStartElement();
                ((System.Xml.Serialization.IXmlSerializable)this.ThenBranch).ReadXml(reader);                
                reader.ReadEndElement();
            }
            if(this.elseBranch.ReadXml(reader, true))
            {
                recognized = true;
            }
            return recognized;
        }

        /// <summary>
        /// The attribute is written only when true; on read the flag changes only when the
        /// attribute is present.
        /// </summary>
        protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteXmlAttributes(writer, settings);
            if (this.IsElseIf)
            {
                writer.WriteAttributeString(XmlIsElseIfName, XmlConvert.ToString(this.IsElseIf));
            }
        }

        protected internal override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);

            string value;
            if (XmlMetaConvert.GetAttributeEx(reader, XmlIsElseIfName, out value))
            {
                this.IsElseIf = XmlConvert.ToBoolean(value);
            }
        }

        #endregion

        #region Statement path methods

        /// <summary>
        /// True when the expression is a mode name, or an applied function with such a name
        /// anywhere among its arguments, at any depth; other expression kinds are not searched.
        /// </summary>
        private static bool ContainsMode(IExpression x)
        {
            switch (x.ExpressionStructure)
            {
                case ExpressionStructure.Name:
                    IAtomicNameExpression nameExpr = (IAtomicNameExpression)x;
                    return nameExpr.Kind == NameKind.Mode;
                case ExpressionStructure.AppliedFunction:
                    IAppliedFunctionExpression funExpr = (IAppliedFunctionExpression)x;
                    bool result = false;
                    foreach (IExpression expr in funExpr.Arguments)
                    {
                        result |= ContainsMode(expr);
                    }
                    return result;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Compares names case-insensitively, so "and", "And" and "AND" all map to And.
        /// </summary>
        private static BoolFun GetBoolFun(string name)
        {
            if (name.Equals("AND", StringComparison.OrdinalIgnoreCase))
            {
                return BoolFun.And;
            }
            else if (name.Equals("OR", StringComparison.OrdinalIgnoreCase))
            {
                return BoolFun.Or;
            }
            else if (name.Equals("NOT", StringComparison.OrdinalIgnoreCase))
            {
                return BoolFun.Not;
            }
            return BoolFun.None;
        }

        /// <summary>
        /// Returns the constant value the expression simplifies to for the specified mode,
        /// or null when it does not simplify to a constant.
        /// </summary>
        /// <param name="modeName">The mode.</param>
        /// <param name="x">The expression.</param>
        /// <returns></returns>
        private static bool? SimplifyForMode(string modeName, IExpression x)
        {
            // Evaluates with three values: a mode name is true exactly when it matches the active
            // mode, and everything else that cannot be decided gives null. With active mode Edit:
            // NOT(Edit) gives false, OR(Edit, x) gives true, AND(Interview, x) gives false, and
            // AND(Edit, x) stays null.
            switch (x.ExpressionStructure)
            {
                case ExpressionStructure.Name:
                    {
                        IAtomicNameExpression nameExpr = (IAtomicNameExpression)x;
                        if(nameExpr.Kind == NameKind.Mode)
                        {
                            return nameExpr.Name.Equals(modeName, StringComparison.OrdinalIgnoreCase);
                        }
                        break;
                    }
                case ExpressionStructure.AppliedFunction:
                    {
                        BoolFun boolFun = GetBoolFun(((IAppliedFunctionExpression)x).FunctionName.Name);
                        if (boolFun != BoolFun.None)
                        {
                            List<bool?> argValues = new List<bool?>();
                            foreach(IExpression arg in ((IAppliedFunctionExpression)x).Arguments)
                            {
                                argValues.Add(SimplifyForMode(modeName, arg));
                            }
                            switch (boolFun)
                            {
                                case BoolFun.Not:
                                    if(argValues.Count > 0 && argValues[0].HasValue)
                                    {
                                        return !argValues[0].Value;
                                    }
                                    break;
                                case BoolFun.And:
                                case BoolFun.Or:
                                    {
                                        // AND and OR are simplified only when they have exactly
                                        // two arguments.
                                        if (argValues.Count == 2)
                                        {
                                            // if both values could be simplified:
                                            if (argValues.All(v => v.HasValue))
                                            {
                                                if (boolFun == BoolFun.Or)
                                                {
                                                    return argValues[0].Value || argValues[1].Value;
                                                }
                                                else /*boolFun == BoolFun.And*/
                                                {
                                                    return argValues[0].Value && argValues[1].Value;
                                                }
                                            }
                                            else
                                            {
                                                // if only one value is known, check if it determines the result:
                                                bool? value = argValues.FirstOrDefault(v => v.HasValue);
                                                if (value != null)
                                                {
                                                    if (value.Value && boolFun == BoolFun.Or)
                                                    {
                                                        return true;
                                                    }
                                                    else if (!value.Value && boolFun == BoolFun.And)
                                                    {
                                                        return false;
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    }
                            }
                        }
                        break;
                    }
            }
            return null;
        }

        /// <summary>
        /// In ModeSpecific mode a known condition restricts the traversal to one branch. In
        /// SearchMode, a condition that mentions a mode marks the statement as defining a path, and
        /// both branches are then traversed in CountNodes mode.
        /// </summary>
        internal override bool AddToLocalRoutePath(
            IDictionary<string, int> localValues,
            RouteGraph graph,
            RouteNodeCollection startNodes,
            ProcedureFieldNameCollection procedureFieldNames,            
            RoutePathMode pathMode,
            string activeMode)
        {
            bool definesPath = false;
            // Save a copy of the start nodes:
            RouteNodeCollection elseStartNodes = startNodes;
            bool? takeThen = null;
            if(pathMode == RoutePathMode.ModeSpecific)
            {
                takeThen = SimplifyForMode(activeMode, this.Condition.Expression);
            }
            else if (pathMode == RoutePathMode.SearchMode)
            {
                definesPath = ContainsMode(this.Condition.Expression);
            }
            // When the branch is not known, the else branch needs its own copy of the start nodes,
            // so it starts from the same nodes the then branch started from.
            if(takeThen == null)
            {
                elseStartNodes = new RouteNodeCollection();
                startNodes.CopyTo(elseStartNodes);
            }
            RoutePathMode nextPathMode = definesPath ? RoutePathMode.CountNodes : pathMode;
            if (takeThen == null || takeThen.Value)
            {
                // The then-branch result is ORed into the SearchMode flag above. The else-branch
                // result is ORed in afterwards.
                definesPath |= this.thenBranch.AddToLocalRoutePath(
                    localValues,
                    graph,
                    startNodes,
                    procedureFieldNames,                    
                    nextPathMode,
                    activeMode);
            }
            // The then branch's validity is checked even when the branch was skipped for the
            // active mode.
            this.CheckChildIsValid(this.thenBranch, "ThenBranch", 1);

            if (takeThen == null || !takeThen.Value)
            {
                definesPath |= this.elseBranch.AddToLocalRoutePath(
                    localValues,
                    graph,
                    elseStartNodes,
                    procedureFieldNames,                    
                    nextPathMode,
                    activeMode);
            }
            this.CheckChildIsValid(this.elseBranch, "ElseBranch", 2);

            // merge else start nodes in:
            startNodes.Merge(elseStartNodes);
            return definesPath;
        }

        #endregion

        #region IIfThenElseStatement Members

        /// <summary>
        /// Returns the same object as the Condition property.
        /// </summary>
        public IBaseCondition GetCondition()
        {
            return this.condition;
        }

        public IBaseElseBranch GetElseBranch()
        {
            return this.elseBranch;
        }

        #endregion
    }
}
