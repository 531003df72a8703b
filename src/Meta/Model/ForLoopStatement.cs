/*
 * Models a for-loop statement whose index variable, lower bound, upper bound and body sit in child
 * slots 0 to 3 of the inherited `_children` list. Validation and route checks use those slot
 * numbers when reporting errors. Validate checks that both bounds have an integer or index type
 * and that the index variable is a local not reused by an enclosing loop. The statement is written
 * to XML as index variable, optional bounds, then body, and read back in the same order. During
 * route-path building the loop is unrolled: the body is traversed once per index value while the
 * index name is bound in `localValues`.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace PritaNor.Blaise.Meta.Model
{
    internal class ForLoopStatement :
        Statement,
        IForLoopStatement
    {
        const string XmlIndexVariableName = "IndexVariable";
        const string XmlLowerBoundName = "LowerBound";
        const string XmlUpperBoundName = "UpperBound";

        #region Private properties

        /// <summary>
        /// Slot 0; the `as` cast makes the getter return null if the slot holds anything other than
        /// an AtomicNameExpression.
        /// </summary>
        private AtomicNameExpression indexVariable
        {
            get
            {
                return _children.GetItem(0) as AtomicNameExpression;
            }
            set
            {
                _children.SetItem(0, value);
            }
        }

        /// <summary>
        /// Slot 1; it stays null until a bound is assigned or read from XML, so every reader below
        /// checks it for null first.
        /// </summary>
        private Expression lowerBound
        {
            get
            {
                return _children.GetItem(1) as Expression;
            }
            set
            {
                _children.SetItem(1, value);
            }
        }

        private Expression upperBound
        {
            get
            {
                return _children.GetItem(2) as Expression;
            }
            set
            {
                _children.SetItem(2, value);
            }
        }

        /// <summary>
        /// Slot 3; Validate and AddToLocalRoutePath pass index 3 when they report errors on the
        /// body.
        /// </summary>
        private StatementCollection body
        {
            get
            {
                return _children.GetItem(3) as StatementCollection;
            }
            set
            {
                _children.SetItem(3, value);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Only the index variable and the body are created here, so a new loop has no bounds and
        /// cannot be unrolled until both are set.
        /// </summary>
        public ForLoopStatement()
        {
            this.indexVariable = new AtomicNameExpression();
            this.body = new StatementCollection();
        }
        #endregion

        #region IForLoopStatement Members

        public IAtomicNameExpression IndexVariable
        {
            get { return this.indexVariable; }
        }

        public IStatementCollection Body
        {
            get { return this.body; }
        }

        public IExpression LowerBound
        {
            get
            {
                return lowerBound;
            }
            set
            {
                // Assigning a bound also makes this statement its owner and gives it the current
                // definitions and main context, so it resolves names like the other children;
                // assigning null just empties the slot.
                lowerBound = value as Expression;
                if (value != null)
                {
                    this.lowerBound.SetOwner(this);
                    this.lowerBound.SetDefinitionsContext(this.DefinitionsContext);
                    this.lowerBound.SetDataModelContext(this.MainContext);
                }
            }
        }

        public IExpression UpperBound
        {
            get
            {
                return upperBound;
            }
            set
            {
                this.upperBound = value as Expression;
                if (value != null)
                {
                    this.upperBound.SetOwner(this);
                    this.upperBound.SetDefinitionsContext(this.DefinitionsContext);
                    this.upperBound.SetDataModelContext(this.MainContext);
                }
            }
        }

        public override StatementStructure StatementStructure
        {
            get { return StatementStructure.ForLoop; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Pushes the new context down to every child; the bounds get it only when they are
        /// present.
        /// </summary>
        public override void SetDefinitionsContext(IDefinitionsContext value)
        {
            base.SetDefinitionsContext(value);

            this.body.SetDefinitionsContext(value);
            this.indexVariable.SetDefinitionsContext(value);
            if (this.LowerBound != null)
            {
                this.lowerBound.SetDefinitionsContext(value);
            }
            if (this.UpperBound != null)
            {
                this.upperBound.SetDefinitionsContext(value);
            }
        }

        /// <summary>
        /// Returns the minimum index value when the LowerBound is a constant or an index expression.
        /// Returns null when LowerBound is null or not a constant or index expression.
        /// </summary>
        public int? IndexMinimum
        {
            get
            {
                if (this.LowerBound != null)
                {
                    ExpressionStructure exprStructure = this.LowerBound.ExpressionStructure;
                    if (exprStructure == ExpressionStructure.Constant)
                    {
                        // A constant bound yields a value only when GetValue can read it as an
                        // integer, so a constant such as 2.5 still returns null.
                        return this.GetValue(this.LowerBound as IConstantExpression);
                    }
                    else if (this.LowerBound.BlaiseType != null && this.LowerBound.BlaiseType.IsIndexType)
                    {
                        // For an index-typed bound the type's own minimum is used; for example, a
                        // bound typed 1..10 gives 1.
                        return ((IIndexType)this.LowerBound.BlaiseType).MinIndex;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Works like IndexMinimum on the upper bound, but an index type's MaxIndex is nullable, so
        /// an open-ended index type also returns null.
        /// </summary>
        public int? IndexMaximum
        {
            get
            {
                if (this.UpperBound != null)
                {
                    ExpressionStructure exprStructure = this.UpperBound.ExpressionStructure;
                    if (exprStructure == ExpressionStructure.Constant)
                    {
                        return this.GetValue(this.UpperBound as IConstantExpression);
                    }
                    else if (this.UpperBound.BlaiseType != null && this.UpperBound.BlaiseType.IsIndexType)
                    {
                        IIndexType indexType = this.UpperBound.BlaiseType as IIndexType;
                        if (indexType != null && indexType.MaxIndex != null)
                        {
                            return indexType.MaxIndex.Value;
                        }
                    }
                }
                return null;
            }
        }

        #endregion

        #region Internal routpath

        /// <summary>
        /// Only the body can define route or checks; the bounds and the index variable add nothing.
        /// </summary>
        internal override bool GetDefinesRoute(System.Collections.Generic.List<IProcedureDefinition> procedures)
        {
            return this.body.GetDefinesRoute(procedures);
        }

        internal override bool GetDefinesChecks(List<IProcedureDefinition> procedures)
        {
            return this.body.GetDefinesChecks(procedures);
        }

        /// <summary>
        /// A bound first has to pass the type check in ValidateIndexChild, which records its own
        /// error. Only then is its shape checked: constants must be whole numbers, and names,
        /// composed names or collection members must have an index type. Any other structure, such
        /// as an arithmetic expression, is rejected. So a name of plain numeric type passes the
        /// first check but fails here.
        /// </summary>
        private bool ValidateBoundChild(Expression expression, string name, int childIndex)
        {
            bool isValid = this.ValidateIndexChild(expression, name, childIndex);
            if (isValid)
            {
                switch (expression.ExpressionStructure)
                {
                    case ExpressionStructure.Constant:
                        isValid = IsIndexConstant(expression);
                        break;
                    case ExpressionStructure.Name:
                    case ExpressionStructure.ComposedName:
                    case ExpressionStructure.CollectionMember:
                        isValid = expression.BlaiseType.IsIndexType;
                        break;
                    default:
                        isValid = false;
                        break;
                }
                if (!isValid)
                {
                    ValidationError error = new ValidationError("Not a valid expression structure.", "msgInvalidExpressionStructure", new string[] { name });
                    this.ValidationErrors.Add(error);
                }
            }
            return isValid;
        }

        /// <summary>
        /// Returns a number only for numeric constants whose unfolded type has an integer value
        /// type that accepts the text; for example, the text "5" gives 5. Anything else gives null.
        /// </summary>
        private int? GetValue(IConstantExpression expression)
        {
            if (expression.TypeStructure == ConstantTypeStructure.Number)
            {
                NumberType nt = TypeUtils.Unfold(expression.BlaiseType) as NumberType;
                if (nt != null)
                {
                    ValueTypes.IntegerType integerType = nt.GetValueType() as ValueTypes.IntegerType;
                    if (integerType != null && integerType.IsValid(expression.Text))
                    {
                        return (int)integerType.TextToValue(expression.Text);
                    } 
                } 
            }
            return null;
        }

        /// <summary>
        /// When the number type declares decimals, they must be 0. Otherwise the constant's text
        /// must parse as an int, so "3" is accepted and "3.5" is not.
        /// </summary>
        private static bool IsIndexConstant(Expression expression)
        {
            bool isValid = false;
            if (expression != null && expression.ExpressionStructure == ExpressionStructure.Constant)
            {
                NumberType nt = TypeUtils.Unfold(expression.BlaiseType) as NumberType;
                if (nt != null)
                {
                    if (nt.Decimals != null)
                    {
                        isValid = nt.Decimals.Value == 0;
                    }
                    else
                    {
                        int value;
                        isValid = int.TryParse(((IConstantExpression)expression).Text, out value);
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// Runs after the base child check passes. The expression's type must be present, and it
        /// must be an index type or unfold to a NumberType; a missing type counts as invalid.
        /// </summary>
        private bool ValidateIndexChild(Expression expression, string name, int childIndex)
        {
            bool isValid = this.ValidateChild(expression, name, childIndex);
            if (isValid)
            {
                if (expression.BlaiseType == null)
                {
                    isValid = false;
                }
                else if(expression.BlaiseType.IsIndexType)
                {
                    isValid = true;
                }
                else
                {
                    isValid = TypeUtils.Unfold(expression.BlaiseType) is NumberType;
                }
                if (!isValid)
                {
                    ValidationError error = new ValidationError("Expression does not have a valid type.", "msgExpressionInvalidType", new string[] { name });
                    this.ValidationErrors.Add(error);
                }
            }
            return isValid;
        }

        /// <summary>
        /// Both bounds are checked first, then the index variable, then the body. The body is
        /// always validated, even when an earlier check failed.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            this.ValidateBoundChild(this.lowerBound, XmlLowerBoundName, 1);
            this.ValidateBoundChild(this.upperBound, "Upperbound", 2);
            if (this.ValidateIndexChild(this.indexVariable, XmlIndexVariableName, 0))
            {
                DefinitionStructure defStructure;
                // The index variable has to resolve to an element with a Local definition
                // structure; otherwise the error text depends on whether the definitions context
                // belongs to a group.
                if (!this.indexVariable.IsElement(true, true, out defStructure)
                    || defStructure != DefinitionStructure.Local)
                {
                    if (((IMetaObject)this.DefinitionsContext).Owner is IGroupDefinition)
                    {
                        indexVariable.ValidationErrors.Add(new ValidationError("Loop control variable must be local from current group", "msgLoopVariableNotAllowedGroup"));
                    }
                    else
                    {
                        indexVariable.ValidationErrors.Add(new ValidationError("Loop control variable must be local from current block", "msgLoopVariableNotAllowed"));
                    }
                    this.AddChildNotValidError(0, ForLoopStatement.XmlIndexVariableName);
                }
                else // check for index variable in use:
                {
                    IForLoopStatement ls= this;
                    bool keepGoing = true;
                    // Walks outward through the enclosing for-loops and stops at the first one
                    // whose index name matches, ignoring case, so at most one reuse error is
                    // added.
                    while ((ls = RouteStatement.FindForLoopAncestor(ls)) != null && keepGoing)
                    {
                        if (ls.IndexVariable != null && ls.IndexVariable.Name.Equals(this.indexVariable.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            indexVariable.ValidationErrors.Add(new ValidationError("Variable already in use as loop counter", "msgLoopVariableAlreadyUsed"));
                            this.AddChildNotValidError(0, ForLoopStatement.XmlIndexVariableName);
                            keepGoing = false;
                        }
                    }
                }
            }
            this.ValidateChild(this.Body, "Body", 3);
        }

        #endregion

        #region XML handling

        /// <summary>
        /// The index variable is always written; each bound is written only when set, and the body
        /// comes last. ReadXmlElements relies on this order.
        /// </summary>
        protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteXmlElements(writer, settings);

            writer.WriteStartElement(XmlIndexVariableName);
            ((IMetaObject)this.IndexVariable).WriteXml(writer, settings);
            writer.WriteEndElement();

            if (this.LowerBound != null)
            {
                writer.WriteStartElement(XmlLowerBoundName);
                ((IMetaObject)this.LowerBound).WriteXml(writer, settings);
                writer.WriteEndElement();
            }

            if (this.UpperBound != null)
            {
                writer.WriteStartElement(XmlUpperBoundName);
                ((IMetaObject)this.UpperBound).WriteXml(writer, settings);
                writer.WriteEndElement();
            }

            this.body.WriteXml(writer, settings, true);
        }

        protected internal override void InitXmlElements()
        {
            base.InitXmlElements();
            // Empties the body before a read, ahead of the body statements being read back from
            // the XML.
            this.body.Clear();
        }

        protected internal override bool ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);

            // The IndexVariable element is required; XmlReader.ReadStartElement throws if the next
            // element has a different name.
            reader.ReadStartElement(XmlIndexVariableName);
            ((System.Xml.Serialization.IXmlSerializable)this.IndexVariable).ReadXml(reader);
            reader.ReadEndElement();

            if (reader.IsStartElement(XmlLowerBoundName))
            {
                reader.ReadStartElement();
                this.lowerBound = ExpressionUtil.ReadExpression(reader, false);
                reader.ReadEndElement();
            }
            else
            {
                // A missing LowerBound element clears the slot, so a re-read cannot keep a bound
                // from earlier content.
                this.lowerBound = null;
            }

            if (reader.IsStartElement(XmlUpperBoundName))
            {
                reader.ReadStartElement();
                this.upperBound = ExpressionUtil.ReadExpression(reader, false);
                reader.ReadEndElement();
            }
            else
            {
                this.upperBound = null;
            }

            this.body.ReadXml(reader, true);

            return true;
        }

        #endregion

        #region RouteNodes

        /// <summary>
        /// Dereferences LowerBound without a check, so callers must make sure it is set, as
        /// AddToLocalRoutePath does. A constant counts only if it is numeric and its text parses as
        /// Int32: "1" gives 1, "1.0" gives false. An index-typed bound gives its MinIndex. Any
        /// other bound returns false and leaves minimum at 0.
        /// </summary>
        internal bool GetLowerMinimum(out int minimum)
        {
            minimum = 0;
            ExpressionStructure exprStructure = this.LowerBound.ExpressionStructure;
            if (exprStructure == ExpressionStructure.Constant)
            {
                return ((IConstantExpression)this.LowerBound).TypeStructure == ConstantTypeStructure.Number && Int32.TryParse(((IConstantExpression)this.LowerBound).Text, out minimum);
                             
            } 
            else if (this.LowerBound.BlaiseType != null && this.LowerBound.BlaiseType.IsIndexType)
            {
                minimum = ((IIndexType)this.LowerBound.BlaiseType).MinIndex;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true with a null maximum for an index type that has no MaxIndex. This lets the
        /// caller tell an open-ended bound apart from an unreadable one.
        /// </summary>
        internal bool GetUpperMaximum(out int? maximum)
        {
            maximum = null;
            bool gotMax = false;
            ExpressionStructure exprStructure = this.UpperBound.ExpressionStructure;
            if (exprStructure == ExpressionStructure.Constant)
            {
                if (((IConstantExpression)this.UpperBound).TypeStructure == ConstantTypeStructure.Number)
                {
                    int value;
                    gotMax = Int32.TryParse(((IConstantExpression)this.UpperBound).Text, out value);
                    if (gotMax)
                    {
                        maximum = value;
                    }
                }
            }
            else if (this.UpperBound.BlaiseType != null && this.UpperBound.BlaiseType.IsIndexType)
            {
                IIndexType indexType = this.UpperBound.BlaiseType as IIndexType;
                maximum = indexType.MaxIndex;
                gotMax = true;
            }
            return gotMax;
        }

        /// <summary>
        /// Unrolls the loop only when both bounds exist and carry no validation errors, and the
        /// bounds resolve to numbers. The result is true if any iteration of the body defines a
        /// path.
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
            if (this.LowerBound != null
                && ((IMetaObject)this.LowerBound).ValidationErrors.Count == 0
                && this.UpperBound != null
                && ((IMetaObject)this.UpperBound).ValidationErrors.Count == 0
                && this.IndexVariable != null)
            {
                int minimum;
                int? maximum;
                if (this.GetLowerMinimum(out minimum) && this.GetUpperMaximum(out maximum))
                {
                    if (maximum != null)
                    {
                        // With bounds 1 and 3 the body is traversed three times, with the index
                        // bound to 1, 2 and 3; if the minimum is greater than the maximum, the
                        // body is never traversed.
                        for (int i = minimum; i <= maximum.Value; i++)
                        {
                            // Binds the index name only for the length of one body traversal.
                            // Removing it afterwards lets the next iteration add it again and
                            // keeps the binding from reaching the statements after the loop.
                            localValues.Add(this.IndexVariable.Name, i);
                            definesPath |= this.body.AddToLocalRoutePath(
                                localValues,
                                graph,
                                startNodes,
                                procedureFieldNames,                                
                                pathMode,
                                activeMode);
                            localValues.Remove(this.IndexVariable.Name);
                        }
                        // The body's validity is checked once, after all iterations.
                        this.CheckChildIsValid(this.body, "Body", 3);
                    }
                    else
                    {
                        // An upper bound without a maximum would give an unbounded loop, so an
                        // error is recorded and no path is added.
                        ValidationError error = new ValidationError("Upper bound has no maximum value.", "msgLoopInfiniteUpperBound");
                        this.ValidationErrors.Add(error);
                    }
                }
            }
            return definesPath;
        }

        #endregion
    }
}
