/*
 * Represents a call of a named function, operator or user-defined procedure in an expression tree
 * and takes it through name resolution, typing, validation, text rendering and XML persistence.
 * FindDefinition must run first: it clears earlier results, resolves the name, pushes expected
 * types down into the arguments and then picks a signature. EndValidate then uses the resolved
 * definition, return type and signature index to check argument count and types. The same state
 * drives AddString, which prints binary operators infix, field methods with dot notation and
 * everything else as a call. TypeInContext gives a cheap type estimate without this resolution.
 */
using PritaNor.Blaise.Meta.ModelInfo;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// Keeps the function name in child slot 0 and the argument collection in slot 1. For a field
    /// method, argument 0 is the receiver and the remaining arguments are the call's parameters.
    /// </summary>
    internal class AppliedFunctionExpression : Expression, IAppliedFunctionExpression, IExpression, IMetaObject, PritaNor.Blaise.Meta.Identification.INodeIdObject, System.Xml.Serialization.IXmlSerializable, IHasFieldInformation
    {
        /// <summary>
        /// These names mirror the literal element and attribute names used by the XML read and
        /// write methods below.
        /// </summary>
        private const string XmlFunctionName = "Function";

        private const string XmlArgumentsName = "Arguments";

        private const string XmlIsFieldMethodName = "IsFieldMethod";

        /// <summary>
        /// When true, argument 0 is printed before a dot as the object the function is applied to,
        /// and the flag is persisted as an XML attribute.
        /// </summary>
        private bool _isFieldMethod;

        /// <summary>
        /// Set only when the name resolves to a user-defined procedure; when it is non-null,
        /// validation compares arguments against its parameters instead of built-in signatures.
        /// </summary>
        private IProcedureDefinition _proceduredefinition;

        /// <summary>
        /// Result type found during FindDefinition. It may come from the procedure definition, a
        /// fixed built-in return type, the chosen signature, or argument 0 (for set-valued
        /// operators and TOEXPRESSION).
        /// </summary>
        private BlaiseType _returnType;

        /// <summary>
        /// Index into the built-in function's Signatures list, or -1 when no signature was chosen
        /// or the choice was ambiguous.
        /// </summary>
        private int _signatureIndex;
        /// <summary>
        /// Typed view of child slot 0; the cast yields null if the slot holds something that is not
        /// an AtomicNameExpression.
        /// </summary>
        private AtomicNameExpression functionName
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
        /// Typed view of child slot 1, the argument list; the slot indexes 0 and 1 match the child
        /// indexes passed to the validity checks in EndValidate.
        /// </summary>
        private ExpressionCollection arguments
        {
            get
            {
                return _children.GetItem(1) as ExpressionCollection;
            }
            set
            {
                _children.SetItem(1, value);
            }
        }

        /// <summary>
        /// InitChildren has to run before the two setters, because they write into slots of
        /// _children.
        /// </summary>
        public AppliedFunctionExpression()
        {
            InitChildren();
            functionName = new AtomicNameExpression();
            arguments = new ExpressionCollection();
        }

        /// <summary>
        /// The public interface-typed views share the same child objects, so changes made through
        /// them act on this node's children.
        /// </summary>
        public IExpressionCollection Arguments
        {
            get
            {
                return (IExpressionCollection)arguments;
            }
        }

        public IAtomicNameExpression FunctionName
        {
            get
            {
                return (IAtomicNameExpression)functionName;
            }
        }

        public bool IsFieldMethod
        {
            get
            {
                return _isFieldMethod;
            }
            set
            {
                _isFieldMethod = value;
            }
        }

        public override ExpressionStructure ExpressionStructure
        {
            get
            {
                return ExpressionStructure.AppliedFunction;
            }
        }

        /// <summary>
        /// Initiator of EndValidate
        /// </summary>
        protected internal override void BeginValidate()
        {
            // Clearing the three cached results lets FindDefinition run again on an edited tree
            // without keeping a stale procedure, type or signature.
            base.BeginValidate();
            _proceduredefinition = null;
            _returnType = null;
            _signatureIndex = -1;
        }

        internal override void FindDefinition(IDefinitionsContext blockContext)
        {
            // Resets state first, so this method can be called repeatedly; everything below
            // rebuilds _proceduredefinition, _returnType and _signatureIndex from scratch.
            BeginValidate();
            // The flag records that _returnType was taken as-is from a procedure definition, so
            // the contexts set on it further down are left alone.
            bool flag = false;
            if (functionName != null)
            {
                // Resolves the name itself; the IsFieldMethod argument lets the lookup handle
                // names written after a dot on a field.
                functionName.FindDefinition(null, IsFieldMethod);
                _proceduredefinition = (functionName.Definition as IProcedureDefinition);
                if (_proceduredefinition == null)
                {
                    FunctionType functiontype;
                    // For a built-in function, only a return type that does not vary between
                    // signatures is set here; overloaded functions get their type later from
                    // DetermineSignatureFromContext.
                    if (functionName.FoundFunctionInformation != null && functionName.FoundFunctionInformation.HasFixedReturnType(out functiontype))
                    {
                        _returnType = SystemContext.ToBlaiseType(functiontype, DatamodelContext, false);
                    }
                }
                else
                {
                    // A procedure definition with no declared type has no result, so it is given a
                    // Void type instead of staying null.
                    _returnType = (_proceduredefinition as ITypedMetaDefinition).BlaiseType as BlaiseType;
                    flag = (_returnType != null);
                    if (!flag)
                    {
                        _returnType = (MetaFactory.CreateBlaiseType(TypeStructure.Void) as BlaiseType);
                    }
                }
            }
            // Arguments must be resolved before the two steps below, because both read the
            // arguments' BlaiseType values.
            arguments.FindDefinition();
            // Expected types are pushed into the arguments before signature selection, so untyped
            // arguments such as enumeration literals can gain a type that the type-checking pass
            // of signature matching can use.
            DetermineTypeFromContext(null);
            DetermineSignatureFromContext();
            // Return types created here (Void, converted built-in types or signature types) get
            // this node's data model and definitions contexts attached; a type taken directly from
            // a procedure definition keeps its own.
            if (_returnType != null && !flag)
            {
                _returnType.SetDataModelContext(base.MainContext, false);
                _returnType.SetDefinitionsContext(base.DefinitionsContext);
            }
        }

        /// <summary>
        /// Check whether we add operators or not
        /// No, in case in invisible fields in text.
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        private bool AddOperator(ExpressionFormat format)
        {
            // Operators and function names are printed everywhere except in SourceCode format
            // inside text or as a direct text child; the other formats always print them.
            if (format == ExpressionFormat.SourceCode)
            {
                ExpressionContext expressionContext = ExpressionContext;
                if (expressionContext == ExpressionContext.InsideText || expressionContext == ExpressionContext.TextChild)
                {
                    return false;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Renders this call as text; operator precedence and position come from the parent so this
        /// node can decide whether it needs parentheses.
        /// </summary>
        internal override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence, ExpressionFormat format)
        {
            // Looks up the name in the system function table; user-defined procedures yield null
            // and so are never printed infix.
            IFunctionInformation functionInformation = SystemContext.GetFunctionInformation(functionName.Name);
            // Only a function of operator kind with exactly two arguments is printed infix; a
            // one-argument operator falls through to the call forms below.
            if (functionInformation != null && (functionInformation.Kind & FunctionKind.Operator) == FunctionKind.Operator && arguments.Count == 2)
            {
                bool flag = false;
                if (format == ExpressionFormat.SourceCodeParenthesized)
                {
                    flag = true;
                }
                else
                {
                    // For any position other than Left, Right or the enum's zero value,
                    // parentheses are added; the switch then refines the two operand positions.
                    flag = (position != 0);
                    switch (position)
                    {
                        case ExpressionPosition.Right:
                            // A right operand is wrapped even when precedences are equal, while a
                            // left operand is wrapped only when strictly lower. For a - (b - c)
                            // the inner minus on the right gets parentheses, but for (a - b) - c
                            // the inner minus on the left does not, which keeps the left-to-right
                            // reading.
                            flag = (operatorPrecedence <= functionInformation.Precedence);
                            break;
                        case ExpressionPosition.Left:
                            flag = (operatorPrecedence < functionInformation.Precedence);
                            break;
                    }
                }
                if (flag)
                {
                    builder.Append('(');
                }
                // Operands receive this operator's precedence and their side, so each nested
                // operator applies the rule above against this one.
                arguments.GetItem(0).AddString(builder, ExpressionPosition.Left, functionInformation.Precedence, format);
                // In text contexts the operator is left out and the two operands are written next
                // to each other.
                if (AddOperator(format))
                {
                    builder.Append(' ');
                    AddString(builder, functionName, ExpressionPosition.Unspecified, 0, format);
                    builder.Append(' ');
                }
                arguments.GetItem(1).AddString(builder, ExpressionPosition.Right, functionInformation.Precedence, format);
                if (flag)
                {
                    builder.Append(')');
                }
            }
            else if (IsFieldMethod && arguments.Count > 0)
            {
                // Field method form: the receiver comes first and then the name, e.g. arguments
                // (x, a, b) print as x.name(a,b); the parentheses appear only when there are
                // arguments beyond the receiver.
                arguments.GetItem(0).AddString(builder, ExpressionPosition.Unspecified, 0, format);
                builder.Append('.');
                AddString(builder, functionName, ExpressionPosition.Unspecified, 0, format);
                // Arguments after the receiver are joined with bare commas, and their numbering
                // starts at 1 because index 0 has already been printed.
                if (Arguments.Count > 1)
                {
                    builder.Append('(');
                    for (int i = 1; i < Arguments.Count; i++)
                    {
                        if (i > 1)
                        {
                            builder.Append(',');
                        }
                        arguments.GetItem(i).AddString(builder, ExpressionPosition.Unspecified, 0, format);
                    }
                    builder.Append(')');
                }
            }
            else if (AddOperator(format))
            {
                // Ordinary call form; a function with no arguments prints as the bare name, with
                // no empty parentheses.
                AddString(builder, functionName, ExpressionPosition.Unspecified, 0, format);
                if (arguments.Count > 0)
                {
                    builder.Append('(');
                    arguments.AddString(builder, format);
                    builder.Append(')');
                }
            }
            else if (functionName != null && StringComparer.OrdinalIgnoreCase.Equals(functionName.Name, "TORICHTEXT") && arguments.Count == 1)
            {
                // Inside text, TORICHTEXT with one argument becomes a ^{...} wrapper, and its
                // argument is rendered in Standard format whatever format was requested.
                builder.Append("^{");
                arguments.GetItem(0).AddString(builder, ExpressionPosition.Unspecified, 0, ExpressionFormat.Standard);
                builder.Append("}");
            }
            else
            {
                // Any other call inside text prints only its arguments, so the function name does
                // not show up in the rendered text.
                arguments.AddString(builder, format);
            }
        }

        /// <summary>
        /// Arity must match exactly. With checkType, each typed argument must also be convertible
        /// to the signature's parameter type; untyped arguments are accepted, so an argument whose
        /// type is still unknown cannot rule a signature out.
        /// </summary>
        private bool SignatureMatchesArguments(IFunctionSignature signature, bool checkType)
        {
            bool flag = Arguments.Count == signature.ArgumentTypes.Count;
            // The non-short-circuit & combines the two flags, so the loop runs only when type
            // checking is on and every argument so far has matched.
            for (int i = 0; checkType & flag && i < Arguments.Count; i++)
            {
                if (Arguments[i].BlaiseType != null)
                {
                    flag = global::PritaNor.Blaise.Meta.Model.BlaiseType.IsConvertibleTo(Arguments[i].BlaiseType, signature.ArgumentTypes[i]);
                }
            }
            return flag;
        }

        /// <summary>
        /// True only if every argument has a known type that unfolds to a number type with exactly
        /// zero decimals; an untyped or non-numeric argument makes it false. With no arguments the
        /// result is true.
        /// </summary>
        private bool AreAllIntegerArguments()
        {
            bool flag = true;
            for (int i = 0; flag && i < Arguments.Count; i++)
            {
                flag = (Arguments[i].BlaiseType != null);
                if (flag)
                {
                    // Unfold exposes the underlying type of a named type, so a type declared as an
                    // integer subrange still counts as a number type here.
                    INumberType numberType = TypeUtils.Unfold(Arguments[i].BlaiseType) as INumberType;
                    flag = (numberType != null);
                    if (flag)
                    {
                        flag = (numberType.Decimals.HasValue && numberType.Decimals.Value == 0);
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// True when the signature has at least one parameter and all of them are Integer; a
        /// parameterless signature is never treated as integer-only.
        /// </summary>
        private static bool HasOnlyIntegerArguments(IFunctionSignature signature)
        {
            bool flag = signature != null && signature.ArgumentTypes.Count > 0;
            for (int i = 0; flag && i < signature.ArgumentTypes.Count; i++)
            {
                flag = (signature.ArgumentTypes[i] == FunctionType.Integer);
            }
            return flag;
        }

        /// <summary>
        /// Counts matching signatures and leaves _signatureIndex on the last one, stopping early
        /// once two counted matches make the call ambiguous. When types are checked, an
        /// integer-only signature is preferred: it ends the search at once if all actual arguments
        /// are integers. If they are not, it is matched but kept out of the ambiguity count.
        /// </summary>
        private int SignatureMatchCount(IList<IFunctionSignature> signatures, bool checkType)
        {
            int matched = 0;
            bool flag = false;
            int num = 0;
            bool? firstResult = null;
            // matched - num counts the matches that make the call ambiguous; two of them end the
            // loop, and so does accepting an integer-only signature.
            for (int i = 0; i < signatures.Count && matched - num < 2 && !flag; i++)
            {
                if (SignatureMatchesArguments(signatures[i], checkType))
                {
                    matched++;
                    _signatureIndex = i;
                    if (checkType)
                    {
                        // Example with signatures (Integer,Integer) then (Real,Real) and arguments
                        // of types with decimals: the first matches, num becomes 1 and the check
                        // gives false. The second matches, so matched is 2 but matched - num is 1,
                        // and index 1 is kept. With whole-number arguments the search stops at
                        // index 0 instead.
                        flag = HasOnlyIntegerArguments(signatures[i]);
                        if (flag)
                        {
                            num++;
                            if (!firstResult.HasValue)
                            {
                                // The all-integer test depends only on the arguments, so it is
                                // computed once and reused for later integer-only signatures.
                                firstResult = new bool?(AreAllIntegerArguments());
                            }
                            flag = firstResult.Value;
                        }
                    }
                }
            }
            // More than one counted match means the call is ambiguous and no signature is chosen;
            // the count is still returned to the caller.
            if (matched - num > 1)
            {
                _signatureIndex = -1;
            }
            return matched;
        }

        /// <summary>
        /// Chooses a signature for built-in functions. A single signature is always taken; several
        /// are narrowed first by argument count and, if that still leaves more than one, by
        /// argument types.
        /// </summary>
        private void DetermineSignatureFromContext()
        {
            if (functionName.FoundFunctionInformation != null)
            {
                if (functionName.FoundFunctionInformation.Signatures.Count > 1)
                {
                    IList<IFunctionSignature> signatures = functionName.FoundFunctionInformation.Signatures;
                    // If the count-only pass finds exactly one candidate, _signatureIndex already
                    // points at it and no type check is needed. A count above one means the index
                    // has been reset to -1 before the typed pass.
                    int num = SignatureMatchCount(signatures, false);
                    if (num > 1)
                    {
                        SignatureMatchCount(signatures, true);
                    }
                    // The signature's return type is used only when FindDefinition did not already
                    // set one from a fixed return type or TOEXPRESSION.
                    if (_signatureIndex > -1 && _returnType == null)
                    {
                        _returnType = SystemContext.ToBlaiseType(functionName.FoundFunctionInformation.Signatures[(_signatureIndex)].ReturnType, DatamodelContext, false);
                        // A Set return that cannot be converted to a concrete type is taken from
                        // argument 0 for two-argument calls, so set + set yields the operand's own
                        // set type.
                        if (_returnType == null && functionName.FoundFunctionInformation.Signatures[_signatureIndex].ReturnType == FunctionType.Set && Arguments.Count == 2)
                        {
                            _returnType = (Arguments[0].BlaiseType as BlaiseType);
                        }
                    }
                }
                else
                {
                    _signatureIndex = 0;
                }
            }
        }

        /// <summary>
        /// Passes expected types down to arguments whose type depends on context. The expectedType
        /// parameter is only passed on for TOEXPRESSION; every other case derives the expectation
        /// from sibling arguments, key fields or parameters.
        /// </summary>
        internal override void DetermineTypeFromContext(ExpectedType expectedType)
        {
            if (functionName.FoundFunctionInformation != null)
            {
                // SEARCH arguments after the first are key values; their types come from the
                // external's primary key fields only when at least one of them is still untyped.
                if (HasOperator("SEARCH"))
                {
                    bool flag = false;
                    // The loop starts at 1 because argument 0 is the external name, not a key
                    // value.
                    for (int i = 1; i < Arguments.Count; i++)
                    {
                        flag = (flag || Arguments[i].BlaiseType == null);
                    }
                    if (flag)
                    {
                        IValidationError validationError;
                        IList<INameExpression> searchKeyFields = GetSearchKeyFields(out validationError);
                        if (searchKeyFields != null)
                        {
                            for (int j = 0; j < searchKeyFields.Count; j++)
                            {
                                if (searchKeyFields[j] != null)
                                {
                                    // Key field j lines up with argument j + 1, so SEARCH(ext, k1,
                                    // k2) takes its types from the first and second primary key
                                    // fields.
                                    DetermineTypeFromContext(GetExpectedType(((IExpression)searchKeyFields[j]).BlaiseType), j + 1);
                                }
                            }
                        }
                    }
                }
                else if (Arguments.Count == 2)
                {
                    // For x IN s with a typed set s, the set's member type becomes the expectation
                    // for x.
                    if (HasOperator("IN") && Arguments[1].BlaiseType != null)
                    {
                        DetermineTypeFromContext(GetEnumerationType(Arguments[1].BlaiseType), 0);
                    }
                    else if (SystemContext.IsRelationalOperator(FunctionName.Name) && Arguments[0].BlaiseType != null)
                    {
                        ExpectedType expectedType2;
                        // This branch is reached with IN only when the set operand is untyped; the
                        // set of argument 0's enumeration type is then expected on the right.
                        if (HasOperator("IN"))
                        {
                            expectedType2 = GetSetType(Arguments[0].BlaiseType);
                        }
                        else
                        {
                            expectedType2 = GetExpectedType(Arguments[0].BlaiseType);
                        }
                        DetermineTypeFromContext(expectedType2, 1);
                    }
                    else if (HasOperator("+") || HasOperator("-"))
                    {
                        // For + and -: a set on the left makes its member type expected on the
                        // right, and an enumeration on the right makes a set of that enumeration
                        // expected on the left. Both directions are tried, and null expectations
                        // are ignored.
                        ExpectedType enumerationType = GetEnumerationType(Arguments[0].BlaiseType);
                        DetermineTypeFromContext(enumerationType, 1);
                        enumerationType = GetSetType(Arguments[1].BlaiseType);
                        DetermineTypeFromContext(enumerationType, 0);
                    }
                }
                else if (Arguments.Count == 1)
                {
                    // The SETLANGUAGE argument is expected to have the data model's language type,
                    // and this is done only when a main context exists.
                    if (StringComparer.OrdinalIgnoreCase.Equals(FunctionName.Name, "SETLANGUAGE") && base.MainContext != null)
                    {
                        DetermineTypeFromContext(GetExpectedType((DatamodelContext.Languages as LanguageCollection).LanguageType), 0);
                    }
                    else if (StringComparer.OrdinalIgnoreCase.Equals(FunctionName.Name, "TOEXPRESSION"))
                    {
                        // TOEXPRESSION passes the caller's expectation through unchanged and takes
                        // its argument's resulting type as its own return type.
                        DetermineTypeFromContext(expectedType, 0);
                        _returnType = (Arguments[0].BlaiseType as BlaiseType);
                    }
                }
            }
            else if (_proceduredefinition != null)
            {
                // Only parameter definitions advance the counter, so other definitions inside the
                // procedure do not shift which argument gets which parameter type.
                int num = 0;
                foreach (IMetaDefinition definition in _proceduredefinition.Definitions)
                {
                    IParameterDefinition parameterDefinition = definition as IParameterDefinition;
                    if (parameterDefinition != null)
                    {
                        DetermineTypeFromContext(GetExpectedType(parameterDefinition.BlaiseType), num);
                        num++;
                    }
                }
            }
        }

        /// <summary>
        /// Only enumeration, classification and set types produce an expectation; any other or null
        /// type gives null, which the indexed overload treats as a no-op.
        /// </summary>
        private static ExpectedType GetExpectedType(IBlaiseType type)
        {
            IBlaiseType blaiseType = TypeUtils.Unfold(type);
            if (blaiseType != null)
            {
                switch (blaiseType.TypeStructure)
                {
                    case TypeStructure.Enumeration:
                        return new ExpectedEnumerationType(blaiseType as EnumerationType);
                    case TypeStructure.Classification:
                        return new ExpectedClassificationType(blaiseType as ClassificationType);
                    case TypeStructure.Set:
                        return new ExpectedSetType(blaiseType as SetType);
                    default:
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Yields the member-type expectation of a set type, or null when the type is not a set.
        /// </summary>
        private static ExpectedType GetEnumerationType(IBlaiseType type)
        {
            IBlaiseType blaiseType = TypeUtils.Unfold(type);
            if (blaiseType != null && blaiseType.TypeStructure == TypeStructure.Set)
            {
                ISetType setType = blaiseType as ISetType;
                return GetExpectedType(setType.MemberType);
            }
            return null;
        }

        /// <summary>
        /// Wraps an enumeration type in a new set expectation; the member type stored is the type
        /// as given, not its unfolded form, and the set copies that type's contexts.
        /// </summary>
        private static ExpectedType GetSetType(IBlaiseType type)
        {
            IBlaiseType blaiseType = TypeUtils.Unfold(type);
            if (blaiseType != null && blaiseType.TypeStructure == TypeStructure.Enumeration)
            {
                SetType setType = new SetType();
                setType.SetDataModelContext(((IMetaObject)type).MainContext);
                setType.SetDefinitionsContext(((IMetaObject)type).DefinitionsContext);
                setType.MemberType = type;
                return new ExpectedSetType(setType);
            }
            return null;
        }

        /// <summary>
        /// Ignores null expectations and out-of-range indexes, so callers can pass expectations for
        /// arguments that may not be there.
        /// </summary>
        internal void DetermineTypeFromContext(ExpectedType expectedType, int argumentIndex)
        {
            if (expectedType != null && argumentIndex < arguments.Count)
            {
                Expression expression = arguments[argumentIndex] as Expression;
                expression.DetermineTypeFromContext(expectedType);
            }
        }

        /// <summary>
        /// Exposes the return type found during FindDefinition, and null until then or when none
        /// could be found.
        /// </summary>
        internal override IBlaiseType FoundType
        {
            get
            {
                return _returnType;
            }
        }

        /// <summary>
        /// Validation performed after all declarations (fields) have been found. At that time, work on the
        /// model can continue.
        /// </summary>
        protected internal override bool EndValidate()
        {
            // Child indexes 0 and 1 match the slots of the function name and the argument list.
            bool flag = VerifyChildIsValid(functionName, "FunctionName", 0);
            // Type checks run only when both children are valid, so errors in a child are not
            // followed by extra type errors on this node.
            if (arguments.EndValidate())
            {
                if (flag)
                {
                    VerifyTypes();
                }
            }
            else
            {
                ValidationError item = new ValidationError("Child is not well defined.", 1, "msgChildNotWellDefined", new object[]
                {
                    "Arguments"
                });
                ValidationErrors.Add(item);
            }
            return base.EndValidate();
        }

        /// <summary>
        /// Checks a resolved call against its built-in signature or user procedure, then always
        /// checks the argument collection's validity, so errors added to it are reported on this
        /// node.
        /// </summary>
        private void VerifyTypes()
        {
            if (_proceduredefinition != null || functionName.FoundFunctionInformation != null)
            {
                // A missing return type is tolerated when a signature was chosen, since some
                // signatures yield no convertible type.
                if (_returnType == null && _signatureIndex < 0)
                {
                    ValidationError item3 = new ValidationError("Cannot determine return type.", "msgReturnTypeUnknown");
                    ValidationErrors.Add(item3);
                }
                if (functionName.FoundFunctionInformation != null)
                {
                    if (HasOperator("SEARCH"))
                    {
                        VerifySearch();
                    }
                    else
                    {
                        // The expected arity comes from the chosen signature, or else from a fixed
                        // arity shared by all signatures; -1 disables the count check.
                        int num = -1;
                        IFunctionSignature functionSignature = null;
                        if (_signatureIndex > -1)
                        {
                            functionSignature = functionName.FoundFunctionInformation.Signatures[_signatureIndex];
                            num = functionSignature.ArgumentTypes.Count;
                        }
                        else if (!functionName.FoundFunctionInformation.HasFixedArity(out num))
                        {
                            num = -1;
                        }
                        // A count mismatch takes precedence: when it is reported, no per-argument
                        // checks run.
                        if (num > -1 && num != Arguments.Count)
                        {
                            ValidationError item = new ValidationError("Incorrect number of arguments.", "msgArgumentsCountMismatch");
                            ValidationErrors.Add(item);
                        }
                        else if (functionSignature == null)
                        {
                            // No signature chosen with the right count means the overloads were
                            // ambiguous or none fitted; TOEXPRESSION is exempt because its
                            // argument's type is open.
                            if (!HasOperator("TOEXPRESSION"))
                            {
                                ValidationError item2 = new ValidationError("Type mismatch between arguments.", "msgArgumentsTypeMismatch");
                                ValidationErrors.Add(item2);
                            }
                        }
                        else
                        {
                            // Each argument is checked against the parameter type at the same
                            // position in the chosen signature.
                            for (int i = 0; i < Arguments.Count; i++)
                            {
                                VerifyType(functionSignature.ArgumentTypes, i);
                            }
                            // The relational checks below run only if nothing has been added to
                            // this node's errors, so one mismatch is not reported twice.
                            if (HasEqualityOperator() && _validationErrors.Count == 0 && arguments[0].BlaiseType != null)
                            {
                                VerifyAppliedEquality();
                            }
                            else if (HasOperator("IN") && _validationErrors.Count == 0)
                            {
                                // For IN, argument 1 is the set and argument 0 must convert to its
                                // member type.
                                VerifyAppliedSetFunTypes(1);
                            }
                            else if ((HasOperator("+") || HasOperator("-")) && _validationErrors.Count == 0 && _returnType != null && TypeUtils.Unfold(_returnType).TypeStructure == TypeStructure.Set)
                            {
                                // For + and - with a set result, argument 0 is the set and
                                // argument 1 must convert to its member type.
                                VerifyAppliedSetFunTypes(0);
                            }
                        }
                    }
                }
                else
                {
                    // User-defined procedures need an exact parameter count, and each parameter
                    // then validates the actual argument at its own position.
                    IList<MetaDefinition> parameters = (_proceduredefinition as ProcedureDefinition).Parameters;
                    if (parameters.Count != Arguments.Count)
                    {
                        ValidationError item3 = new ValidationError("Incorrect number of arguments.", "msgArgumentsCountMismatch");
                        ValidationErrors.Add(item3);
                    }
                    else
                    {
                        for (int j = 0; j < Arguments.Count; j++)
                        {
                            (parameters[j] as ParameterDefinition).ValidateActualParameter(arguments, j);
                        }
                    }
                }
            }
            // Picks up errors that the checks above added to the argument collection and reports
            // the collection as invalid on child index 1.
            CheckChildIsValid(arguments, "Arguments", 1);
        }

        /// <summary>
        /// Walks up through definitions and definition collections until it reaches a collection
        /// marked as an object scope border, or any other kind of context. The result marks the
        /// block whose externals this expression may use.
        /// </summary>
        private IDefinitionsContext GetObjectScopeBorder(IDefinitionsContext context)
        {
            if (context is IMetaDefinition)
            {
                return GetObjectScopeBorder((context as IMetaDefinition).DefinitionsContext);
            }
            if (context is MetaDefinitionCollection)
            {
                MetaDefinitionCollection metadefinitioncollection = context as MetaDefinitionCollection;
                if (metadefinitioncollection.IsObjectScopeBorder)
                {
                    return context;
                }
                return GetObjectScopeBorder(metadefinitioncollection.DefinitionsContext);
            }
            return context;
        }

        /// <summary>
        /// Returns the primary key fields of the external named by argument 0, or null with the
        /// reason in error. The argument must be a name of kind External, declared in this
        /// expression's own object scope, with a data model that can be found.
        /// </summary>
        private IList<INameExpression> GetSearchKeyFields(out IValidationError error)
        {
            error = null;
            // Arguments[0] is read without a count check; callers reach this only with at least
            // one argument or when a key argument exists.
            if (Arguments[0].ExpressionStructure == ExpressionStructure.Name)
            {
                AtomicNameExpression atomicNameExpression = Arguments[0] as AtomicNameExpression;
                if (atomicNameExpression.Kind == NameKind.External)
                {
                    // An external declared in another block cannot be used here, even if its data
                    // model could be loaded.
                    if (atomicNameExpression.Definition.DefinitionsContext != GetObjectScopeBorder(base.DefinitionsContext))
                    {
                        error = new ValidationError("File access through external of other block.", 0, "msgIllegalExternalFileAccess");
                    }
                    else
                    {
                        IDataModel externalDataModel = atomicNameExpression.ExternalDataModel;
                        if (externalDataModel != null)
                        {
                            // An external model other than this one is validated on demand so its
                            // key definitions are available; the main model is skipped.
                            if (externalDataModel != base.MainContext && !externalDataModel.IsValidated)
                            {
                                externalDataModel.Validate();
                            }
                            IKeyDefinitionCollection keyDefinitions = externalDataModel.KeyDefinitions;
                            // Only the key named PRIMARY is used; a model without it gives an
                            // error instead of key fields.
                            int num = keyDefinitions.IndexOf("PRIMARY");
                            if (num >= 0)
                            {
                                return keyDefinitions[num].KeyFields;
                            }
                            error = new ValidationError("Data model of External does not have a primary key.", 0, "msgExternalWithoutPrimaryKey");
                        }
                        else
                        {
                            error = new ValidationError("Data model of External not found.", 0, "msgExternalWithoutDatamodel");
                        }
                    }
                }
                else
                {
                    error = new ValidationError("External expected.", 0, "msgExternalExpected");
                }
            }
            else
            {
                error = new ValidationError("External expected.", 0, "msgExternalExpected");
            }
            return null;
        }

        /// <summary>
        /// Checks a SEARCH call: the external must give its primary key fields, and the arguments
        /// must be the external followed by one value per key field.
        /// </summary>
        private void VerifySearch()
        {
            if (Arguments.Count > 0)
            {
                IValidationError error;
                IList<INameExpression> searchKeyFields = GetSearchKeyFields(out error);
                if (searchKeyFields != null)
                {
                    // An empty key field list is reported as an invalid external data model, not
                    // as an argument count problem.
                    if (searchKeyFields.Count == 0)
                    {
                        ValidationError item = new ValidationError("Data model of External is not valid.", 0, "msgInvalidExternalDatamodel");
                        arguments.ValidationErrors.Add((IValidationError)item);
                    }
                    else if (searchKeyFields.Count + 1 == Arguments.Count)
                    {
                        // Example: a primary key of two fields requires exactly three arguments,
                        // and fields 0 and 1 check arguments 1 and 2.
                        for (int i = 0; i < searchKeyFields.Count; i++)
                        {
                            BlaiseType blaiseType = ((IExpression)searchKeyFields[i]).BlaiseType as BlaiseType;
                            if (blaiseType != null)
                            {
                                VerifyExternalArgument(i + 1, blaiseType);
                            }
                            else
                            {
                                ValidationError item = new ValidationError("External key field does not have a type.", i + 1, "msgExternalKeyFieldWithoutType", new object[]{
                				searchKeyFields[i].ToString()
                			});
                                arguments.ValidationErrors.Add((IValidationError)item);
                            }
                        }
                    }
                    else
                    {
                        ValidationError item = new ValidationError("Incorrect number of arguments.", "msgArgumentsCountMismatch");
                        ValidationErrors.Add(item);
                    }
                }
                else
                {
                    arguments.ValidationErrors.Add(error);
                    CheckChildIsValid(arguments, "Arguments", 1);
                }
            }
            else
            {
                ValidationError item = new ValidationError("Incorrect number of arguments.", "msgArgumentsCountMismatch");
                ValidationErrors.Add(item);
            }
        }

        /// <summary>
        /// Reports on argument i when its type is missing or cannot be converted to the key field
        /// type; the conversion error detail is included in the message values.
        /// </summary>
        private void VerifyExternalArgument(int i, BlaiseType expectedType)
        {
            BlaiseType blaiseType = Arguments[i].BlaiseType as BlaiseType;
            bool flag = false;
            IValidationError error = null;
            if (blaiseType != null)
            {
                // This overload's out parameter gives the reason for a failed conversion, which is
                // passed into the validation error.
                flag = global::PritaNor.Blaise.Meta.Model.BlaiseType.IsConvertableTo(blaiseType, expectedType, out error);
            }
            if (!flag)
            {
                if (blaiseType != null)
                {
                    object[] values = new object[]{
            			Arguments[i].ToString(),
            			blaiseType.ToString(),
            			expectedType.ToString(),
            			error
            		};
                    ValidationError item = new ValidationError("Cannot (implicitly) convert types.", i, "msgIncompatibleTypes", values);
                    arguments.ValidationErrors.Add(item);
                }
                else
                {
                    ValidationError item = new ValidationError("Expression does not have the expected type.", i, "msgExpressionTypeMismatch");
                    arguments.ValidationErrors.Add(item);
                }
            }
        }

        /// <summary>
        /// Checks that the two sides of = or &lt;&gt; can be compared; flag starts true, meaning a
        /// mismatch, and is cleared only by a passing case.
        /// </summary>
        private void VerifyAppliedEquality()
        {
            // Reached only when argument 0 has a type. An untyped right side is acceptable only as
            // a status name; any other untyped right side stays a mismatch.
            bool flag = true;
            // With both sides typed, comparability of the two types is the only test.
            if (arguments[1].BlaiseType != null)
            {
                flag = !global::PritaNor.Blaise.Meta.Model.BlaiseType.AreComparable(arguments[0].BlaiseType, arguments[1].BlaiseType);
            }
            else if (arguments[1].ExpressionStructure == ExpressionStructure.Name)
            {
                AtomicNameExpression atomicNameExpression = arguments[1] as AtomicNameExpression;
                NameKind kind = atomicNameExpression.Kind;
                // A status name on the right is not a type mismatch, but it may still be rejected
                // by the rules below for what stands on the left.
                if (kind == NameKind.FieldStatus || kind == NameKind.ClassificationStatus)
                {
                    flag = false;
                    DefinitionStructure definitionStructure;
                    // Tests whether the left side refers to a declared element such as a field.
                    bool flag2 = arguments.GetItem(0).IsElement(false, false, out definitionStructure);
                    if (atomicNameExpression.Kind == NameKind.FieldStatus)
                    {
                        if (!flag2)
                        {
                            INameExpression nameExpression = arguments[0] as INameExpression;
                            // A field status is also accepted after a field property, but only
                            // when the status name counts as a field-property status.
                            flag2 = (nameExpression != null && nameExpression.Kind == NameKind.FieldProperty && SystemContext.IsFieldPropertyStatus(atomicNameExpression.Name));
                        }
                        if (!flag2)
                        {
                            ValidationError item = new ValidationError("Field Status not allowed.", "msgFieldStatusNotAllowed");
                            ValidationErrors.Add(item);
                        }
                    }
                    else
                    {
                        // A classification status requires the left element's unfolded type to be
                        // a classification.
                        if (flag2)
                        {
                            flag2 = (TypeUtils.Unfold(arguments.GetItem(0).BlaiseType) is IClassificationType);
                        }
                        if (!flag2)
                        {
                            ValidationError item = new ValidationError("Classification Status not allowed.", "msgClassificationStatusNotAllowed");
                            ValidationErrors.Add(item);
                        }
                    }
                }
            }
            if (flag)
            {
                ValidationError item = new ValidationError("Type mismatch between arguments.", "msgArgumentsTypeMismatch");
                ValidationErrors.Add(item);
            }
        }

        /// <summary>
        /// setargIndex names the set operand, and the other operand (1 - setargIndex) must convert
        /// to the set's member type; non-set or memberless types are not checked here.
        /// </summary>
        private void VerifyAppliedSetFunTypes(int setargIndex = 1)
        {
            SetType setType = TypeUtils.Unfold(arguments[setargIndex].BlaiseType) as SetType;
            if (setType != null && setType.MemberType != null && !global::PritaNor.Blaise.Meta.Model.BlaiseType.IsConvertableTo(arguments[1 - setargIndex].BlaiseType, setType.MemberType))
            {
                ValidationError item = new ValidationError("Type mismatch between arguments.", "msgArgumentsTypeMismatch");
                ValidationErrors.Add(item);
            }
        }

        /// <summary>
        /// Verify an argument type with the expected type.
        /// </summary>
        /// <param name="argumentTypes"></param>
        /// <param name="i"></param>
        private void VerifyType(IList<FunctionType> argumentTypes, int i)
        {
            // Checks argument i against parameter type i: External and Field parameters need names
            // of that kind, and other parameters need a convertible type.
            if (argumentTypes[i] == FunctionType.External)
            {
                if (Arguments[i].ExpressionStructure == ExpressionStructure.Name)
                {
                    AtomicNameExpression atomicNameExpression = arguments[i] as AtomicNameExpression;
                    if (atomicNameExpression.Definition == null || atomicNameExpression.Definition.DefinitionStructure != DefinitionStructure.External)
                    {
                        ValidationError item = new ValidationError("External expected.", "msgNonExternal");
                        ValidationErrors.Add(item);
                    }
                    else if (atomicNameExpression.Definition.DefinitionsContext != GetObjectScopeBorder(DefinitionsContext))
                    {
                        ValidationError item = new ValidationError("File access through external of other block.", "msgIllegalExternalFileAccess");
                        ValidationErrors.Add(item);
                    }
                }
                else
                {
                    ValidationError item = new ValidationError("External expected.", "msgNonExternal");
                    ValidationErrors.Add(item);
                }
            }
            else if (argumentTypes[i] == FunctionType.Field)
            {
                // The argument must refer to an element whose definition structure is a field; a
                // computed expression fails.
                DefinitionStructure definitionStructure;
                bool flag = !arguments.GetItem(i).IsElement(false, false, out definitionStructure) || definitionStructure != DefinitionStructure.Field;
                if (flag)
                {
                    ValidationError item = new ValidationError("Field expected.", "msgNonField");
                    ValidationErrors.Add(item);
                }
            }
            else
            {
                // An untyped argument is accepted only in = or <> comparisons: a FORMSTATUS call
                // on the left, or a field, form or classification status name on the right.
                BlaiseType blaiseType = Arguments[i].BlaiseType as BlaiseType;
                bool flag = false;
                if (blaiseType == null)
                {
                    flag = false;
                    if (HasEqualityOperator())
                    {
                        if (i == 0 && Arguments[i].ExpressionStructure == ExpressionStructure.AppliedFunction)
                        {
                            IAppliedFunctionExpression appliedFunctionExpression = arguments[i] as IAppliedFunctionExpression;
                            flag = StringComparer.InvariantCultureIgnoreCase.Equals(appliedFunctionExpression.FunctionName.Name, "FORMSTATUS");
                        }
                        else if (i == 1 && Arguments[i].ExpressionStructure == ExpressionStructure.Name)
                        {
                            AtomicNameExpression atomicNameExpression = arguments[i] as AtomicNameExpression;
                            if (atomicNameExpression.Kind == NameKind.FieldStatus || atomicNameExpression.Kind == NameKind.FormStatus || atomicNameExpression.Kind == NameKind.ClassificationStatus)
                            {
                                flag = true;
                            }
                        }
                    }
                }
                else
                {
                    // Typed arguments only need to be convertible to the parameter's function
                    // type.
                    flag = global::PritaNor.Blaise.Meta.Model.BlaiseType.IsConvertibleTo(blaiseType, argumentTypes[i]);
                }
                if (!flag)
                {
                    ValidationError item = new ValidationError("Expression does not have the expected type.", i, "msgExpressionTypeMismatch");
                    arguments.ValidationErrors.Add(item);
                }
                else if (Arguments.Count == 3)
                {
                    // With three arguments, TODATE and TOTIME get range checks on constant
                    // arguments; the offsets 0 and 3 line the argument index up with Year, Month,
                    // Day and Hour, Minute, Second in DateTimeArguments.
                    if (HasOperator("TODATE"))
                    {
                        // Example: TOTIME(10, 75, 0) checks index 1 as Minute, and 75 is above 59,
                        // so an error is added and flag becomes false.
                        flag = VerifyDateTimeArgument((DateTimeArguments)(0 + i), i);
                    }
                    else if (HasOperator("TOTIME"))
                    {
                        flag = VerifyDateTimeArgument((DateTimeArguments)(3 + i), i);
                    }
                }
                // A failed type or range check also marks the argument child as not well defined
                // on this node.
                if (!flag)
                {
                    ValidationError item = new ValidationError("Child Arguments is not well defined.", 1, "msgChildNotWellDefined", new object[]{
            			"Arguments"
            		});
                    ValidationErrors.Add(item);
                }
            }
        }

        /// <summary>
        /// Reports argument i when either type is missing or the argument cannot be converted to
        /// the declared parameter type, and marks the argument child invalid.
        /// </summary>
        private void VerifyParameterType(BlaiseType definedType, int i)
        {
            BlaiseType blaiseType = Arguments[i].BlaiseType as BlaiseType;
            bool flag = false;
            if (blaiseType != null && definedType != null)
            {
                flag = global::PritaNor.Blaise.Meta.Model.BlaiseType.IsConvertableTo(blaiseType, definedType);
            }
            if (!flag)
            {
                ValidationError item = new ValidationError("Expression does not have the expected type.", i, "msgExpressionTypeMismatch");
                arguments.ValidationErrors.Add(item);
                AddChildNotValidError(1, "Arguments");
            }
        }

        /// <summary>
        /// Hour, minute and second may be zero; year, month and day start at 1.
        /// </summary>
        private static int GetMinValue(DateTimeArguments value)
        {
            switch (value)
            {
                case DateTimeArguments.Hour:
                case DateTimeArguments.Minute:
                case DateTimeArguments.Second:
                    return 0;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Year has no upper bound. Day is capped at 31 for every month, so month-specific day
        /// counts are not checked here.
        /// </summary>
        private static int GetMaxValue(DateTimeArguments value)
        {
            switch (value)
            {
                case DateTimeArguments.Minute:
                case DateTimeArguments.Second:
                    return 59;
                case DateTimeArguments.Hour:
                    return 23;
                case DateTimeArguments.Day:
                    return 31;
                case DateTimeArguments.Month:
                    return 12;
                default:
                    return int.MaxValue;
            }
        }

        private static string GetDateTimeErrorMessage(DateTimeArguments argument)
        {
            // Builds the message from the enum member's name, e.g. "Invalid Minute".
            return "Invalid " + Enum.GetName(typeof(DateTimeArguments), argument);
        }

        /// <summary>
        /// Only constant arguments are range-checked; expressions whose value is known only at run
        /// time pass.
        /// </summary>
        private bool VerifyDateTimeArgument(DateTimeArguments argument, int index)
        {
            if (Arguments[index].ExpressionStructure == ExpressionStructure.Constant)
            {
                // The constant's text is parsed as a decimal with decimal.Parse, and the value is
                // compared against the inclusive bounds for that argument kind.
                decimal a = decimal.Parse((Arguments[index] as ConstantExpression).Text);
                if (a < GetMinValue(argument) || a > GetMaxValue(argument))
                {
                    arguments.AddValidationError(GetDateTimeErrorMessage(argument), index);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Names are compared case-insensitively with the invariant culture, so "search" and
        /// "SEARCH" both match.
        /// </summary>
        private bool HasOperator(string name)
        {
            return functionName != null && StringComparer.InvariantCultureIgnoreCase.Equals(FunctionName.Name, name);
        }

        /// <summary>
        /// Compares exactly against the two symbols, with no case rules needed.
        /// </summary>
        private bool HasEqualityOperator()
        {
            return functionName != null && (functionName.Name == "=" || functionName.Name == "<>");
        }

        /// <summary>
        /// Definitions context is passed on to both children so their name lookups resolve in the
        /// same scope as this call.
        /// </summary>
        public override void SetDefinitionsContext(IDefinitionsContext value)
        {
            base.SetDefinitionsContext(value);
            arguments.SetDefinitionsContext(value);
            if (FunctionName != null)
            {
                functionName.SetDefinitionsContext(value);
            }
        }

        /// <summary>
        /// Estimates the type without running FindDefinition: a fixed built-in return type, Void
        /// for a procedure name that already has a definition, and null otherwise, including
        /// overloaded built-ins.
        /// </summary>
        internal override IBlaiseType TypeInContext(IDefinitionsContext blockContext)
        {
            if (FunctionName != null)
            {
                IBlaiseType blaiseType = null;
                IFunctionInformation functionInformation = SystemContext.GetFunctionInformation(FunctionName.Name);
                if (functionInformation != null)
                {
                    FunctionType functiontype;
                    if (functionInformation.HasFixedReturnType(out functiontype))
                    {
                        blaiseType = SystemContext.ToBlaiseType(functiontype);
                    }
                }
                else
                {
                    IMetaDefinition metaDefinition = FunctionName.Definition;
                    if (metaDefinition != null && metaDefinition.DefinitionStructure == DefinitionStructure.Procedure)
                    {
                        blaiseType = MetaFactory.CreateBlaiseType(TypeStructure.Void);
                    }
                }
                return blaiseType;
            }
            return null;
        }

        /// <summary>
        /// The attribute is optional; the flag first holds the result of GetAttributeEx, and only
        /// when that is true is it replaced by the parsed attribute value.
        /// </summary>
        protected internal override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            string s;
            // When GetAttributeEx returns false, the flag stays false.
            IsFieldMethod = XmlMetaConvert.GetAttributeEx(reader, XmlIsFieldMethodName, out s);
            if (IsFieldMethod)
            {
                IsFieldMethod = XmlConvert.ToBoolean(s);
            }
        }

        /// <summary>
        /// Writes the attribute only when true, which matches the reader treating a missing
        /// attribute as false.
        /// </summary>
        protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteXmlAttributes(writer, settings);
            if (IsFieldMethod)
            {
                writer.WriteAttributeString(XmlIsFieldMethodName, XmlConvert.ToString(IsFieldMethod));
            }
        }

        /// <summary>
        /// The Function element is always written; Arguments is left out when empty, and the reader
        /// accepts both forms.
        /// </summary>
        protected internal override void WriteXmlElements(XmlWriter writer, IDocumentSettings settings)
        {
            base.WriteXmlElements(writer, settings);
            writer.WriteStartElement("Function");
            ((IMetaObject)FunctionName).WriteXml(writer, settings);
            writer.WriteEndElement();
            if (Arguments.Count > 0)
            {
                writer.WriteStartElement("Arguments");
                arguments.WriteXml(writer, settings, true);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Expects the Function element first and an optional Arguments element after it, the same
        /// order WriteXmlElements writes them in.
        /// </summary>
        protected internal override bool ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            reader.ReadStartElement("Function");
            (FunctionName as System.Xml.Serialization.IXmlSerializable).ReadXml(reader);
            reader.ReadEndElement();
            // The list is cleared before reading, so a document without an Arguments element
            // leaves the call with no arguments.
            Arguments.Clear();
            if (reader.IsStartElement("Arguments"))
            {
                reader.ReadStartElement();
                (Arguments as System.Xml.Serialization.IXmlSerializable).ReadXml(reader);
                reader.ReadEndElement();
            }
            return true;
        }

        /// <summary>
        /// A direct text child passes InsideText to its own children, so nested calls see
        /// themselves as being inside text when AddOperator runs.
        /// </summary>
        private ExpressionContext GetChildExpressionContext(ExpressionContext value)
        {
            if (value == ExpressionContext.TextChild)
            {
                return ExpressionContext.InsideText;
            }
            return value;
        }

        /// <summary>
        /// Children get the mapped context, while this node keeps the context it was given.
        /// </summary>
        internal override void SetExpressionContext(ExpressionContext context)
        {
            base.SetExpressionContext(context);
            functionName.SetExpressionContext(GetChildExpressionContext(context));
            arguments.SetExpressionContext(GetChildExpressionContext(context));
        }

        /// <summary>
        /// True exactly when FindDefinition resolved the name to a procedure definition instead of
        /// a built-in function.
        /// </summary>
        public bool IsUserDefined
        {
            get
            {
                return _proceduredefinition != null;
            }
        }

        /// <summary>
        /// The member order matters: VerifyType casts argument index plus 0 or plus 3 to this enum,
        /// so reordering would change which range applies to which argument.
        /// </summary>
        private enum DateTimeArguments
        {
            Year,
            Month,
            Day,
            Hour,
            Minute,
            Second
        }
    }
}
