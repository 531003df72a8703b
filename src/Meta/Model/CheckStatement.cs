/*
 * Puts a single check element on the route, kept in child slot 0 and exposed as Check. Validate
 * first requires the expression to resolve to a check with a type that is not an array. For
 * indexed checks, it then counts the name-valued indexes, gathers that many enclosing FOR loops
 * and walks the index levels from the innermost outward against those loops. An index error is
 * stored on the index expression and raised through CheckChildIsValid to each collection member
 * and finally to this statement. The statement's definitions context is pushed down to the check
 * whenever either one is set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
    [XmlInclude(typeof(NameExpression))]
    [XmlInclude(typeof(CollectionMember))]
    [XmlInclude(typeof(AtomicNameExpression))]
    internal class CheckStatement : Statement, ICheckStatement
    {
        #region Private Properties

        /// <summary>
        /// Backed by child slot 0, the index that the Validate child checks refer to.
        /// </summary>
        private Expression check
        {
            get { return (_children.GetItem(0) as Expression); }
            set { _children.SetItem(0, value); }
        }

        #endregion

        #region Public Properties

        public override StatementStructure StatementStructure
        {
            get { return StatementStructure.Check; }
        }


        /// <summary>
        /// The setter stores null for a value that is not an Expression, and the getter returns
        /// null when the stored expression is not a local name expression.
        /// </summary>
        public ILocalNameExpression Check
        {
            get { return check as ILocalNameExpression; }
            set
            {
                check = value as Expression;
                if (check != null)
                    check.SetDefinitionsContext(this.DefinitionsContext);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The base context is set before the child, so both end up with the same context; without
        /// a check only the statement is updated.
        /// </summary>
        public override void SetDefinitionsContext(IDefinitionsContext value)
        {
            base.SetDefinitionsContext(value);
            if (check != null)
                check.SetDefinitionsContext(value);
        }
        #endregion

        #region Xml

        /// <summary>
        /// No wrapper element is written, matching ReadXmlElements, which reads the expression
        /// directly; a null check writes nothing.
        /// </summary>
        protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteXmlElements(writer, settings);
            if (check != null)
            {
                check.WriteXml(writer, settings);
            }
        }

        /// <summary>
        /// The check expression is read directly with no wrapper element. Returns false when none
        /// could be read.
        /// </summary>
        protected internal override bool ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            check = ExpressionUtil.ReadExpression(reader, true);
            return (check != null);
        }
        #endregion

        #region Method Overrides

        public override void Validate()
        {
            base.Validate();
            // The detailed checks below run only when ValidateChild accepts the check in slot 0.
            if (ValidateChild(this.Check, "Check", 0))
            {
                DefinitionStructure structure;
                // Only a check element may appear. Arrays must be indexed down to a single
                // element.
                if (!check.IsElement(true, false, out structure) || structure != DefinitionStructure.Check)
                {
                    ValidationError err = new ValidationError("Expression is not a check.", "msgInvalidCheckExpression");
                    this.ValidationErrors.Add(err);
                }
                else if (this.Check.BlaiseType == null)
                {
                    ValidationError err = new ValidationError("Expression does not have a valid type.", "msgExpressionInvalidType", "Check");
                    this.ValidationErrors.Add(err);
                }
                else if ((this.Check.BlaiseType as BlaiseType).GetComposedType() is ArrayType)
                {
                    ValidationError err = new ValidationError("Index required for displaying an array.", "msgArrayNotOnRoute", "Check");
                    this.ValidationErrors.Add(err);
                }

                // Indexed checks are matched against the enclosing FOR loops, one per name-valued
                // index.
                if (this._validationErrors.Count == 0 && check.ExpressionStructure == ExpressionStructure.CollectionMember)
                {
                    // For A[i][j] inside loops over i and j, expectedLoopCount is 2, so the two
                    // nearest enclosing loops are collected.
                    int expectedLoopCount = GetVariableIndexCount(this.Check);
                    Dictionary<string, IForLoopStatement> loopVariables = FindForLoopAncestors(expectedLoopCount);
                    ValidateArrayMember(this.Check as CollectionMember, loopVariables);
                    // Passes the outcome of the index walk up to this statement as the child
                    // result for slot 0.
                    CheckChildIsValid(this.Check, "Check", 0);
                }
            }
        }

        /// <summary>
        /// Counts name-valued indexes along the nesting chain. For example, A[i][3][j] gives 2, and
        /// constant or other indexes are not counted.
        /// </summary>
        private static int GetVariableIndexCount(ILocalNameExpression name)
        {
            // A name that is not a collection member, or a member without an index, ends the
            // recursion with 0.
            ICollectionMember member = name as ICollectionMember;
            if (member != null && member.Index != null)
            {
                if (member.Index.ExpressionStructure == ExpressionStructure.Name)
                {
                    // The recursion follows Collection, so the innermost index is counted first
                    // and the outer levels after it.
                    return 1 + GetVariableIndexCount(member.Collection);
                }
                else return GetVariableIndexCount(member.Collection);
            }
            return 0;                
        }

        /// <summary>
        /// Climbs outward through at most count FOR loops, keyed case-insensitively by index
        /// variable. It stops at the first loop with no name or with a repeated name.
        /// </summary>
        private Dictionary<string, IForLoopStatement> FindForLoopAncestors(int count)
        {
            Dictionary<string, IForLoopStatement> forLoops = new Dictionary<string, IForLoopStatement>(StringComparer.OrdinalIgnoreCase);
            IStatement statement = this;
            // Once statement becomes null, the remaining passes do nothing, so fewer than count
            // loops can be returned.
            for (int i = 0; i < count; ++i)
            {
                if (statement != null)
                {
                    IForLoopStatement forLoop = RouteStatement.FindForLoopAncestor(statement);
                    if (forLoop != null)
                    {
                        string name = null;
                        if (forLoop.IndexVariable != null)
                            name = forLoop.IndexVariable.Name;
                        if (!string.IsNullOrEmpty(name) && !forLoops.ContainsKey(name))
                            forLoops.Add(name, forLoop);
                        else
                            forLoop = null;
                    }
                    // The next search starts from the loop just found instead of from this
                    // statement, so each pass moves one loop outward.
                    statement = forLoop;
                }
            }
            return forLoops;
        }

        /// <summary>
        /// Puts the error on the index expression, then marks slot 1 of the member as not valid so
        /// the error is also visible from the member.
        /// </summary>
        private void AddIndexError(CollectionMember arrayMember, IValidationError error)
        {
            (arrayMember.Index as Expression).ValidationErrors.Add(error);
            arrayMember.CheckChildIsValid(arrayMember.Index, "Index", 1);
        }


        /// <summary>
        /// Validates one index level against the loop dictionary and, when that level is clean,
        /// recurses to the enclosing collection with the same dictionary.
        /// </summary>
        private void ValidateArrayMember(CollectionMember arrayMember, Dictionary<string, IForLoopStatement> forloops)
        {
            // A hint for the error message, set only when exactly one loop variable is available.
            string firstName = String.Empty;
            if (forloops.Count == 1)
                firstName = System.Linq.Enumerable.First(forloops.Keys);

            // Constant indexes need no loop, name indexes must match a collected loop variable,
            // and any other index form is rejected.
            switch (arrayMember.Index.ExpressionStructure)
            {
                // ReferenceEquals limits this error to the innermost member, so it is added once
                // and not once per constant level.
                case ExpressionStructure.Constant:
                    // A check with only constant indexes inside a loop would put the same element
                    // on route on every iteration.
                    if (ReferenceEquals(arrayMember, check) && GetVariableIndexCount(this.Check) == 0 && RouteStatement.FindForLoopAncestor(this) != null)
                    {
                        ValidationError err = new ValidationError("Cannot put the same expression twice on route.", "msgTwiceOnRoute");
                        this.ValidationErrors.Add(err);
                    }
                    break;
                case ExpressionStructure.Name:
                    // With no loops collected, a name index cannot be a loop variable, so a number
                    // is requested instead.
                    if (forloops.Count == 0)
                    {
                        ValidationError err = new ValidationError("Number expected.", "msgNumberExpected");
                        AddIndexError(arrayMember, err);
                    }
                    else if (!forloops.ContainsKey((arrayMember.Index as IAtomicNameExpression).Name))
                    {
                        ValidationError err = new ValidationError("Loop variable expected.", "msgLoopVariableExpected", firstName);
                        AddIndexError(arrayMember, err);
                    }
                    else
                    {
                        // Example: a loop from 1 to 5 over an array indexed 1 to 3 passes the
                        // minimum bound and fails on the maximum 5.
                        IForLoopStatement forloop = forloops[(arrayMember.Index as IAtomicNameExpression).Name];
                        // Loops with a reversed range (minimum > maximum) skip the bound checks.
                        // Otherwise both loop bounds must lie inside the array's index range.
                        if (!(forloop.IndexMaximum != null && forloop.IndexMinimum != null && forloop.IndexMinimum > forloop.IndexMaximum))
                        {
                            // Only the first failing bound is reported, and the error goes on this
                            // statement, not on the index expression.
                            if (!arrayMember.IsValidIndexBound(forloop.IndexMinimum, false))
                            {
                                ValidationError error = new ValidationError("Index out of range.", "msgIndexOutOfRange");
                                this.ValidationErrors.Add(error);
                            }
                            else if (!arrayMember.IsValidIndexBound(forloop.IndexMaximum, true))
                            {
                                ValidationError error = new ValidationError("Index out of range.", "msgIndexOutOfRange");
                                this.ValidationErrors.Add(error);
                            }
                        }
                    }
                    break;
                default:
                    // An index that is neither a constant nor a name is rejected whether or not
                    // loops exist; only the message differs.
                    if (forloops.Count == 0)
                    {
                        ValidationError err = new ValidationError("Number expected.", "msgNumberExpected");
                        AddIndexError(arrayMember, err);
                    }
                    else
                    {
                        ValidationError err = new ValidationError("Loop variable expected.", "msgLoopVariableExpected", firstName);
                        AddIndexError(arrayMember, err);
                    }
                    break;
            }

            // Outer dimensions are validated only when this level is error-free. The outcome is
            // then passed up as a child error.
            if (arrayMember.Collection is CollectionMember)
            {
                CollectionMember parentArray = arrayMember.Collection as CollectionMember;
                if (arrayMember.ValidationErrors.Count == 0)
                {
                    ValidateArrayMember(parentArray, forloops);
                }
                // Runs even when the outer level was skipped, so slot 0 of this member always
                // reflects the parent's current state.
                arrayMember.CheckChildIsValid(parentArray, "Collection", 0);
            }
        }
        #endregion
    }
}
