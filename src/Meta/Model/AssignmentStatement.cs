/*
 * Models an assignment whose target and value expressions sit in slots 0 and 1 of the inherited
 * child list. Setting either side, or calling SetDefinitionsContext, passes the statement's
 * definitions context down to the operands. Validate first checks that both sides exist and
 * resolve, letting the right side take its expected enumeration, set or classification type from
 * the left. It then decides whether the left side may be assigned at all and whether the value
 * fits its type, adding a ValidationError for each problem instead of throwing. The XML members
 * wrap each side in its own named element.
 */
using System;
using PritaNor.Blaise.Meta.Identification;
using System.Xml.Serialization;
using System.Xml;


namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// XmlInclude names the concrete expression classes the XmlSerializer must recognise when it
    /// meets this type's operands.
    /// </summary>
    [XmlInclude(typeof(NameExpression))]
    [XmlInclude(typeof(CollectionMember))]
    [XmlInclude(typeof(AtomicNameExpression))]
    [XmlInclude(typeof(ConstantExpression))]
    internal class AssignmentStatement : Statement, IAssignmentStatement
    {
        #region Private Properties

        /// <summary>
        /// Target operand, slot 0 of the child list; the 'as' cast gives null when that slot holds
        /// something that is not an Expression.
        /// </summary>
        private Expression leftHandSide
        {
            get { return (_children.GetItem(0) as Expression); }
            set { _children.SetItem(0, value); }
        }

        /// <summary>
        /// Value operand, slot 1 of the child list; the child-error indexes 1 used in validation
        /// refer to this slot.
        /// </summary>
        private Expression rightHandSide
        {
            get { return (_children.GetItem(1) as Expression); }
            set { _children.SetItem(1, value); }
        }
       #endregion

        #region Constructor

        public AssignmentStatement()
            : base()
        {
        }
        #endregion

        #region Public Properties

        public override StatementStructure StatementStructure
        {
            get { return StatementStructure.Assignment; }
        }

        /// <summary>
        /// Reads null when the stored left side is an Expression that does not implement
        /// INameExpression; a value that is not an Expression is stored as null.
        /// </summary>
        public INameExpression LeftHandSide
        {
            get { return leftHandSide as INameExpression; }
            set 
            { 
                // The context is copied from the statement at the time of setting, so a context
                // assigned later reaches the operand only through SetDefinitionsContext.
                leftHandSide = value as Expression;
                if (leftHandSide != null)
                    leftHandSide.SetDefinitionsContext(this.DefinitionsContext);
            }
        }

        public IExpression RightHandSide
        {
            get { return rightHandSide; }
            set 
            { 
                rightHandSide = value as Expression;
                if (rightHandSide != null)
                    rightHandSide.SetDefinitionsContext(this.DefinitionsContext);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Keeps the statement and both operands on the same context so their later definition
        /// lookups resolve against it.
        /// </summary>
        public override void SetDefinitionsContext(IDefinitionsContext value)
        {
            base.SetDefinitionsContext(value);
            if (this.LeftHandSide != null) leftHandSide.SetDefinitionsContext(value);
            if (this.RightHandSide != null) rightHandSide.SetDefinitionsContext(value);
        }

        /// <summary>
        /// Descends the Child chain of composed names until it reaches a CollectionMember; a
        /// composed name whose child is another composed name ending in a CollectionMember takes
        /// two recursive steps, and any other innermost name yields null.
        /// </summary>
        private CollectionMember GetCollectionMember(INameExpression name)
        {
            CollectionMember cm = name as CollectionMember;
            if (cm != null)
                return cm;

            IComposedName cn = name as IComposedName;
            if (cn != null)
                return GetCollectionMember(cn.Child);

            return null;
        }

        /// <summary>
        /// Reports a write to a single element of a set-typed collection.
        /// </summary>
        private void ValidateLeftHandSideStructure()
        {
            CollectionMember arrayMember = GetCollectionMember(this.LeftHandSide);
            if (arrayMember != null && arrayMember.CollectionType != null &&
                arrayMember.CollectionType.TypeStructure == TypeStructure.Set)
            {
                ValidationError error = new ValidationError("Assignment to set element.", "msgElementAssignment");
                this.ValidationErrors.Add(error);
            }
        }

        /// <summary>
        /// Both sides must be present before either is resolved; when one or both are missing, one
        /// null-child error is added per missing side, tagged with its slot index and property
        /// name, and nothing is resolved.
        /// </summary>
        internal void ValidateChildren()
        {
            if (leftHandSide != null && rightHandSide != null)
            {
                leftHandSide.FindDefinition(null);
                rightHandSide.FindDefinition(null);
                // The unfolded target type is passed to the right side as an expected type, so an
                // untyped value is read against the target's enumeration, set or classification;
                // every other structure gives no hint.
                if (leftHandSide.FoundType != null)
                {
                    IBlaiseType type = TypeUtils.Unfold(leftHandSide.FoundType);
                    if (type != null)
                    {
                        switch (type.TypeStructure)
                        {
                            case TypeStructure.Enumeration:
                                // Only enumeration targets get the set-element check here.
                                ValidateLeftHandSideStructure();
                                rightHandSide.DetermineTypeFromContext(new ExpectedEnumerationType(type as EnumerationType));
                                break;
                            case TypeStructure.Set:
                                rightHandSide.DetermineTypeFromContext(new ExpectedSetType(type as SetType));
                                break;
                            case TypeStructure.Classification:
                                rightHandSide.DetermineTypeFromContext(new ExpectedClassificationType(type as ClassificationType));
                                break;
                            default:
                                break;
                        }
                    }
                }
                // EndValidate runs after the type hint, so each side finishes validating with its
                // context-derived type; each failing side gets its own error.
                if (!leftHandSide.EndValidate())
                {
                    ValidationError leftChildError = new ValidationError("Child on left is not well defined.", 0, "msgChildNotWellDefined", "LeftHandSide");
                    this.ValidationErrors.Add(leftChildError);
                }
                if (!rightHandSide.EndValidate())
                {
                    ValidationError rightChildError = new ValidationError("Child on right is not well defined.", 1, "msgChildNotWellDefined", "RightHandSide");
                    this.ValidationErrors.Add(rightChildError);
                }
            }
            else
            {
                if (leftHandSide == null)
                {
                    ValidationError leftChildError = new ValidationError("Child on left is null.", 0, "msgNullChild", "LeftHandSide");
                    this.ValidationErrors.Add(leftChildError);
                }
                if (rightHandSide == null)
                {
                    ValidationError rightChildError = new ValidationError("Child on right is null.", 1, "msgNullChild", "RightHandSide");
                    this.ValidationErrors.Add(rightChildError);
                }
            }
        }


        /// <summary>
        /// The type checks below run only when base and child validation recorded no errors, which
        /// is what guarantees both sides are non-null there.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            ValidateChildren();

            if (_validationErrors.Count == 0)
            {
                DefinitionStructure definitionStructure;
                // IsElement also reports how the target is declared; Local targets are assignable,
                // while Field and Parameter targets also set isParameter, which is required later
                // before a field status may be assigned.
                bool leftElement = leftHandSide.IsElement(false, true, out definitionStructure);
                bool isField = false;
                bool isParameter = false;
                if (leftElement)
                {
                    switch (definitionStructure)
                    {
                        case DefinitionStructure.Local:
                            isField = true;
                            break;
                        case DefinitionStructure.Field:
                        case DefinitionStructure.Parameter:
                            isField = true;
                            isParameter = true;
                            break;
                        default:
                            break;
                    }
                }
                else if (leftHandSide.ExpressionStructure == ExpressionStructure.Name)
                {
                    // A plain name that is not an element is assignable only when it denotes a
                    // function result.
                    isField = ((leftHandSide as IAtomicNameExpression) as IHasNameKind).Kind == NameKind.FunctionResult;
                }
                else if (leftHandSide.ExpressionStructure == ExpressionStructure.ComposedName)
                {
                    // A composed field-property name is assignable unless its innermost atomic
                    // name is IsVisited, compared case-insensitively; a non-atomic child is never
                    // assignable.
                    if (((leftHandSide as INameExpression) as IHasNameKind).Kind == NameKind.FieldProperty)
                    {
                        IAtomicNameExpression childName = (leftHandSide as IComposedName).Child as IAtomicNameExpression;
                        isField = (childName != null && !"IsVisited".Equals(childName.Name, StringComparison.OrdinalIgnoreCase));
                    }
                }
                // definitionStructure is always set by IsElement, so an unassignable target
                // declared as a parameter gets the import-parameter error and anything else the
                // invalid-structure error.
                if (isField)
                {
                    if (leftHandSide.BlaiseType == null)
                    {
                        ValidationError errType = new ValidationError("Expression does not have a valid type.", "msgExpressionInvalidType", "LeftHandSide");
                        this.ValidationErrors.Add(errType);
                    }
                    else if (rightHandSide.BlaiseType == null)
                    {
                        bool invalid = true;
                        if (rightHandSide.ExpressionStructure == ExpressionStructure.Name)
                        {
                            IAtomicNameExpression rname = rightHandSide as IAtomicNameExpression;
                            if ((rname as IHasNameKind).Kind == NameKind.FieldStatus)
                            {
                                invalid = false;
                                // Status names are checked against the data model's special
                                // answers when MainContext is a data model, and otherwise against
                                // the standard special answer names.
                                IDataModel model = this.MainContext as IDataModel;
                                bool validStatusName = (model == null)
                                    ? SystemContext.IsStandardSpecialAnswerName(rname.Name)
                                    : model.SpecialAnswers.IsValidSpecialAnswer(rname.Name);
                                // A status can be assigned only to a Field or Parameter target and
                                // only when its name is recognised.
                                if (!isParameter || !validStatusName)
                                {
                                    ValidationError err = new ValidationError("Illegal status assigment.", "msgIllegalStatusAssignment");
                                    this.ValidationErrors.Add(err);
                                }
                                else if (!StringComparer.InvariantCultureIgnoreCase.Equals(rname.Name, "Empty")
                                       && (definitionStructure == DefinitionStructure.Field))
                                {
                                    IBaseFieldInformation info = leftHandSide.FieldInformation;
                                    if (info != null)
                                    {
                                        IModeCollection modes = (model != null) ? model.Modes : null;
                                        ISpecialAnswerSetting specialAnswerSetting = null;
                                        // With modes, the loop keeps asking each mode in turn
                                        // until it gets a setting that is not Disallow; if mode A
                                        // disallows and mode B allows, B's setting is kept, and if
                                        // A allows, B is never asked.
                                        if (modes != null && modes.Count > 0)
                                        {
                                            IMultiModeSettingsContext multiModes = info.SpecialAnswerSettings as IMultiModeSettingsContext;
                                            if (multiModes != null)
                                            {
                                                foreach (IMode mode in modes)
                                                {
                                                    if (specialAnswerSetting == null || specialAnswerSetting.Value == SettingValue.Disallow)
                                                        specialAnswerSetting = multiModes.GetSpecialAnswerSetting(rname.Name, mode.Name);
                                                }
                                            }
                                        }
                                        else
                                            specialAnswerSetting = info.SpecialAnswerSettings.GetSpecialAnswerSetting(rname.Name);
                                        if (specialAnswerSetting == null || specialAnswerSetting.Value == SettingValue.Disallow)
                                        {
                                            ValidationError err = new ValidationError("Field Status not allowed.", "msgFieldStatusNotAllowed");
                                            this.ValidationErrors.Add(err);
                                        }
                                    }
                                }
                            }
                        }
                        if (invalid)
                        {
                            ValidationError errType = new ValidationError("Expression does not have a valid type.", "msgExpressionInvalidType", "RightHandSide");
                            this.ValidationErrors.Add(errType);
                        }
                    }
                    else
                    {
                        IValidationError error = null;
                        // Both sides are typed, so the value must convert implicitly to the target
                        // type; the error detail carries the side label, both type names and the
                        // conversion error.
                        if (!BlaiseType.IsConvertableTo((rightHandSide.BlaiseType), leftHandSide.BlaiseType, out error))
                        {
                            object[] detail = { "Right hand side", rightHandSide.BlaiseType.ToString(), leftHandSide.BlaiseType.ToString(), error };
                            ValidationError checkerror = new ValidationError("Cannot (implicitly) convert types", "msgIncompatibleTypes", detail);
                            this.ValidationErrors.Add(checkerror);
                        }
                        else if (rightHandSide.ExpressionStructure == ExpressionStructure.Constant)
                        {
                            ConstantExpression constant = rightHandSide as ConstantExpression;
                            if (constant.TypeStructure == ConstantTypeStructure.Number)
                            {
                                IBlaiseType type = TypeUtils.Unfold(leftHandSide.BlaiseType);
                                switch (type.TypeStructure)
                                {
                                    case TypeStructure.Number:
                                        if (!(type as INumberType).IsValid(constant.Text))
                                        {
                                            // The range error is attached to the constant itself,
                                            // and the statement records only that child 1 is not
                                            // valid; returning ends validation.
                                            ValidationError checkerror = new ValidationError("Constant out of range", "msgConstantOutOfRange", constant.Text);
                                            constant.ValidationErrors.Add(checkerror);
                                            AddChildNotValidError(1, XmlRightHandSideName);
                                            return;
                                        } 
                                        break;
                                    case TypeStructure.Enumeration:
                                        if (!(type as IEnumerationType).IsValid(constant.Text))
                                        {
                                            // An enumeration target rejects a number that is not
                                            // one of its valid values, reported as a type
                                            // conversion error with an empty detail.
                                            ValidationError checkerror = new ValidationError("Cannot (implicitly) convert types", "msgIncompatibleTypes", "Right hand side", rightHandSide.BlaiseType.ToString(), leftHandSide.BlaiseType.ToString(), string.Empty);
                                            this.ValidationErrors.Add(checkerror);
                                            return;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
                else if (definitionStructure == DefinitionStructure.Parameter)
                {
                    ValidationError paramWarning = new ValidationError("Illegal assignment to import parameter.", "msgIllegalImportParameterAssigment");
                    this.ValidationErrors.Add(paramWarning);
                }
                else
                {
                    ValidationError leftError = new ValidationError("Left not a valid expression structure.", "msgInvalidExpressionStructure", "LeftHandSide");
                    this.ValidationErrors.Add(leftError);
                }
            }
        }
        #endregion

        #region Xml

         /// <summary>
         /// Element names shared by writing and reading, so both must stay the same for saved
         /// documents to load.
         /// </summary>
         private string XmlLeftHandSideName = "LeftHandSide";
         private string XmlRightHandSideName = "RightHandSide";

        /// <summary>
        /// Writes the base elements first, then each present side inside its named element; an
        /// absent side is left out.
        /// </summary>
        protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteXmlElements(writer, settings);
            if (leftHandSide != null)
            {
                writer.WriteStartElement(XmlLeftHandSideName);
                leftHandSide.WriteXml(writer, settings);
                writer.WriteEndElement();
            }
            if (rightHandSide != null)
            {
                writer.WriteStartElement(XmlRightHandSideName);
                rightHandSide.WriteXml(writer, settings);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads LeftHandSide before RightHandSide, matching the write order, and returns true if
        /// either was found; sides are stored through the private properties, so no definitions
        /// context is passed on here.
        /// </summary>
        protected internal override bool ReadXmlElements(XmlReader reader)
        {
            bool processed = false;
            base.ReadXmlElements(reader);
            if (reader.IsStartElement(XmlLeftHandSideName))
            {
                processed = true;
                reader.ReadStartElement();
                leftHandSide = ExpressionUtil.ReadExpression(reader, false);
                reader.ReadEndElement();
            }
            if (reader.IsStartElement(XmlRightHandSideName))
            {
                processed = true;
                reader.ReadStartElement();
                rightHandSide = ExpressionUtil.ReadExpression(reader, false);
                reader.ReadEndElement();
            }
            return (processed);
        }

        /// <summary>
        /// Clears both slots before reading so a side missing from the XML stays null.
        /// </summary>
        protected internal override void InitXmlElements()
        {
            base.InitXmlElements();
            this.leftHandSide = null;
            this.rightHandSide = null;
        }
        #endregion
    }
}
