/*
 * Builds the runtime statement tree of a block from model statements, writes it to and reads it
 * from XML, and searches it; it also maps standard function and operator names to function
 * identifiers. StatementCollection.Add turns each model statement into a runtime Statement that
 * shares the collection's MetaEntity and ObjectScope, and it can add generated procedure fields to
 * that scope along the way. Reading XML goes the other way: GetStatementAhead reads the
 * StatementStructure attribute of the next Statement element, and Create picks the matching
 * subclass. TypeFunctionInformationCollection keys each name, ignoring case, either to a signature
 * table or to an ArgumentTypeFunctionInformation, and GetIdentifier checks the mapping, throwing
 * on a miss, before it reads the identifier.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Statements;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    /// <summary>
    /// Base of the runtime statements. StatementStructure picks the concrete subclass: it is
    /// written as an XML attribute, and Create reads it back to rebuild the same subclass.
    /// </summary>
    public abstract class Statement : MetaEntityScopeItem, IStatement    {
        /// <summary>
        /// False unless it is set through IsGenerated or read from XML.
        /// </summary>
        private bool _isGenerated;
        private const string xmlIsGenerated = "IsGenerated";
        private const string xmlStatementStructure = "StatementStructure";
        private const string xmlStatement = "Statement";
        public abstract StatementStructure StatementStructure { get; }
        protected override string XmlStartElementName  { get { return xmlStatement; } }
        /// <summary>
        /// The structure is written as its enum name so that GetStatementAhead can parse it back.
        /// IsGenerated is written only when it is true, and ReadXmlAttributes treats a missing
        /// attribute as false.
        /// </summary>
        protected override void WriteXmlAttributes(XmlWriter writer)  {
                writer.WriteAttributeString(xmlStatementStructure,
                    System.Enum.GetName(typeof(StatementStructure), StatementStructure));
            if (IsGenerated) {
                writer.WriteAttributeString(xmlIsGenerated,
                    System.Xml.XmlConvert.ToString(_isGenerated));
            }
        }
        /// <summary>
        /// Peeks at the reader. On a start element named Statement it returns a new, empty subclass
        /// instance chosen from the StatementStructure attribute; otherwise it returns null.
        /// Enum.Parse throws if the attribute is missing or names no member. The returned object
        /// has none of its attributes read yet.
        /// </summary>
        public static Statement GetStatementAhead(System.Xml.XmlReader reader)        {
            if (reader.IsStartElement(xmlStatement)) {
                return Create((StatementStructure)
                    System.Enum.Parse(typeof(StatementStructure), reader.GetAttribute(xmlStatementStructure)));            }
            return null;        }
        /// <summary>
        /// Maps each of the eight structures to its own subclass. Any other value throws
        /// ArgumentException, so a new StatementStructure member needs a case here before XML that
        /// holds it can be read.
        /// </summary>
        internal static Statement Create(StatementStructure statementStructure) {
            switch (statementStructure) {
                case StatementStructure.Assignment:
                    return new AssignmentStatement();
                case StatementStructure.Check:
                    return new CheckStatement();
                case StatementStructure.ForLoop:
                    return new ForLoopStatement();
                case StatementStructure.IfThenElse:
                    return new IfThenElseStatement();
                case StatementStructure.Route:
                    return new RouteStatement();
                case StatementStructure.Lookup:
                    return new LookupStatement();
                case StatementStructure.ProcedureCall:
                    return new ProcedureCallStatement();
                case StatementStructure.Piping:
                    return new PipingStatement();
                default:
                    throw new System.ArgumentException("Unexpected statementstructure");
            }
        }
        /// <summary>
        /// A missing or empty attribute means false, which matches WriteXmlAttributes leaving it
        /// out for false. Any other text goes through XmlConvert.ToBoolean, which accepts true,
        /// false, 1 and 0 and throws on anything else.
        /// </summary>
        protected override void ReadXmlAttributes(System.Xml.XmlReader reader) {
            string isGeneratedValue = reader.GetAttribute(xmlIsGenerated);
            if (string.IsNullOrEmpty(isGeneratedValue)) {
                _isGenerated = false;
            }
            else {
                _isGenerated = System.Xml.XmlConvert.ToBoolean(isGeneratedValue);
            }
        }
        /// <summary>
        /// The internal setter is used by StatementCollection.Add, which copies the flag from the
        /// model statement.
        /// </summary>
        public bool IsGenerated        {
            get { return _isGenerated; }
            internal set { _isGenerated = value; }
        }
        /// <summary>
        /// Null when the parameter scope's Objects is not an ObjectCollection, because the cast
        /// uses as.
        /// </summary>
        internal ObjectCollection ObjectCollection        { get { return ParameterScope.Objects as ObjectCollection; } }
        /// <summary>
        /// A statement whose scope is a GroupDefinition resolves objects through that group's
        /// ParameterScope. Any other scope is used as it is.
        /// </summary>
        internal IObjectScope ParameterScope        {
            get {
                if (ObjectScope is GroupDefinition) {
                    return (ObjectScope as GroupDefinition).ParameterScope;
                }
                return ObjectScope;
            }
        }
    }
    /// <summary>
    /// Ordered list of runtime statements for one scope. Items come either from model statements
    /// through the Add overloads or from XML through GetNextItem.
    /// </summary>
    public class StatementCollection : SerializableMetaEntityScopeCollection<Statement, IStatement>, IStatementCollection    {
        public StatementCollection()            : base()        {        }
        private IdentifiableObjectCollection Locals        {
            get {
                return (ObjectScope.Objects as ObjectCollection).GetCollection(ObjectStructure.Local, true)
                    as IdentifiableObjectCollection;
            }
        }
        /// <summary>
        /// Runs in a fixed order: field and group texts, then check texts, then the block's own
        /// statements, then its generated statements, so generated statements end up after the
        /// authored ones. Fields that a block-type procedure call adds to the scope are created
        /// after AddFieldTexts has run, so this call does not reach them.
        /// </summary>
        internal void Add(Model.IMetaNameScope blockdef)        {
            AddFieldTexts();
            AddCheckTextsAndInvolving();
            Model.IStatementCollection statements = blockdef.GetStatements(false);
            // GetStatements(false) may return null, which is skipped. The generated list is passed
            // straight on, and the Add overloads check it for null themselves.
            if (statements != null) {
                Add(statements);
            }
            Add(blockdef.GetGeneratedStatements());
        }
        /// <summary>
        /// Only entries that really are FieldDefinition get AddTexts, while every entry of the
        /// Group collection is handled as a GroupDefinition. A scope without a Field or Group
        /// collection skips that part.
        /// </summary>
        internal void AddFieldTexts()        {
            IIdentifiableObjectCollection collection = ObjectScope.Objects.GetCollection(ObjectStructure.Field);
            if (collection != null) {
                foreach (IObjectDefinition objectDef in collection) {
                    FieldDefinition fieldDef = objectDef as FieldDefinition;
                    if (fieldDef != null) {
                        fieldDef.AddTexts();
                    }
                }            }
            IIdentifiableObjectCollection groups = ObjectScope.Objects.GetCollection(ObjectStructure.Group);
            if (groups != null) {
                foreach (IObjectDefinition objectDef in groups) {
                    (objectDef as GroupDefinition).AddTexts();
                }
            }
        }
        /// <summary>
        /// Calls AddTextsAndInvolving on every entry of the scope's Check collection, if the scope
        /// has one.
        /// </summary>
        internal void AddCheckTextsAndInvolving()        {
            IIdentifiableObjectCollection collection = ObjectScope.Objects.GetCollection(ObjectStructure.Check);
            if (collection != null) {
                foreach (IObjectDefinition objectDef in collection) {
                    (objectDef as CheckDefinition).AddTextsAndInvolving();
                }
            }
        }
        /// <summary>
        /// Treats null as empty. Each item is converted with no enclosing for loop, unlike the
        /// IStatementCollection overload, which passes its forloop down.
        /// </summary>
        public void Add(IEnumerable<Model.IStatement> oldStatements)        {
            if (oldStatements != null) {
                foreach (Model.IStatement oldStatement in oldStatements) {
                    Add(oldStatement);
                }
            }
        }
        /// <summary>
        /// The forloop argument is handed to each conversion, so if-then-else statements and
        /// block-type procedure calls built here know the enclosing loop.
        /// </summary>
        internal void Add(Model.IStatementCollection oldStatements, ForLoopStatement forloop = null)        {
            if (oldStatements != null) {
                foreach (Model.IStatement oldStatement in oldStatements) {
                    Add(oldStatement, forloop);
                }
            }
        }
        /// <summary>
        /// Converts one model statement into a new runtime statement bound to this collection's
        /// MetaEntity and ObjectScope, then appends it. A structure with no case here, or a
        /// procedure call whose target is neither a procedure nor a block type, leaves statement
        /// null and is dropped without an error.
        /// </summary>
        protected internal virtual void Add(Model.IStatement oldStatement, ForLoopStatement forloop = null)        {
            Statement statement = null;            switch (oldStatement.StatementStructure) {
                // A model route whose Method is Lookup becomes a LookupStatement. Any other method
                // becomes a RouteStatement, initialised with false as its second argument.
                case Model.StatementStructure.Route://inclusive lookup
                    Model.IRouteStatement routestatement = oldStatement as Model.IRouteStatement;
                    Model.RouteMethod method = routestatement.Method;
                    if (method == Model.RouteMethod.Lookup) {
                        statement = new LookupStatement() { MetaEntity = MetaEntity, ObjectScope = ObjectScope };
                        (statement as LookupStatement).Init(routestatement);
                    }
                    else {
                        statement = new RouteStatement()
                            {
                                MetaEntity = MetaEntity,
                                ObjectScope = ObjectScope
                            };
                        (statement as RouteStatement).Init(oldStatement as Model.IRouteStatement, false);
                    }
                    break;
                case Model.StatementStructure.Assignment:
                    statement = new AssignmentStatement()
                        {
                            MetaEntity = MetaEntity,
                            ObjectScope = ObjectScope
                        };
                    (statement as AssignmentStatement).Init(oldStatement as Model.IAssignmentStatement);
                    break;
                // Only if-then-else receives the enclosing forloop here. A nested ForLoop is
                // initialised without it.
                case Model.StatementStructure.IfThenElse:
                    statement = new IfThenElseStatement()
                        {
                            MetaEntity = MetaEntity,
                            ObjectScope = ObjectScope
                        };
                    (statement as IfThenElseStatement).Init(oldStatement as Model.IIfThenElseStatement, forloop);
                    break;
                case Model.StatementStructure.ForLoop:
                    statement = new ForLoopStatement()
                        {
                            MetaEntity = MetaEntity,
                            ObjectScope = ObjectScope
                        };
                    (statement as ForLoopStatement).Init(oldStatement as Model.IForLoopStatement);
                    break;
                case Model.StatementStructure.Check:
                    statement = new CheckStatement()
                        {
                            MetaEntity = MetaEntity,
                            ObjectScope = ObjectScope
                        };
                    (statement as CheckStatement).Init(oldStatement as Model.ICheckStatement);
                    break;
                case Model.StatementStructure.ProcedureCall:
                    Model.IProcedureCallStatement procedureCallStatement = oldStatement as Model.IProcedureCallStatement;
                    Model.IExpressionCollection arguments;
                    // GetProcedureName splits the call into the called name and its argument
                    // expressions. An unresolved name (Definition is null) or a real procedure
                    // stays a ProcedureCallStatement.
                    Model.IAtomicNameExpression name = ProcedureCallStatement.GetProcedureName(procedureCallStatement, out arguments);
                    if ((name.Definition == null) || Procedures.ProcedureDefinition.IsProcedure(name.Definition as Model.IProcedureDefinition)) {
                        statement = new ProcedureCallStatement()
                            {
                                MetaEntity = MetaEntity,
                                ObjectScope = ObjectScope
                            };
                        (statement as ProcedureCallStatement).Init(procedureCallStatement);
                    }
                    else if (Procedures.ProcedureDefinition.IsBlockType(name.Definition as Model.IProcedureDefinition)) {
                        FieldDefinition newFieldDef = (ObjectScope.Objects as ObjectCollection)
                            .AddProcedureField(procedureCallStatement.ProcedureFieldName, name, forloop);
                        newFieldDef.IsGenerated = true;
                        statement = new RouteStatement()
                            {
                                MetaEntity = MetaEntity,
                                ObjectScope = ObjectScope
                            };
                        (statement as RouteStatement).Init(newFieldDef, arguments, forloop == null ? null : forloop.IndexVariable);
                    }
                    break;
                case Model.StatementStructure.Piping:
                    statement = new PipingStatement()
                        {
                            MetaEntity = MetaEntity,
                            ObjectScope = ObjectScope
                        };


                    (statement as PipingStatement).Init(oldStatement as Model.IPipingStatement);
                    break;
            }
            // IsGenerated is copied after Init, so it overrides whatever Init left. For a
            // block-type call, the new field stays generated while the route takes the model
            // statement's flag.
            if (statement != null) {
                statement.IsGenerated = oldStatement.IsGenerated;
                base.Add(statement);
            }        }
        protected override string XmlStartElementName        { get { return "StatementCollection"; } }
        /// <summary>
        /// Returns null as soon as the reader is not on a Statement element.
        /// </summary>
        protected override Statement GetNextItem(System.Xml.XmlReader reader)        { return Statement.GetStatementAhead(reader); }
        #region IStatementCollection
        /// <summary>
        /// Returns a new list, empty if nothing matches. Results come in depth-first order, with
        /// each statement ahead of the statements nested in it.
        /// </summary>
        public IList<IStatement> FindStatements(Predicate<IStatement> predicate, bool recursively)        {
            List<IStatement> result = new List<IStatement>();
            FindStatements(predicate, recursively, result);            return result;        }
        /// <summary>
        /// Tests one statement and appends it on a match; it never descends into it.
        /// </summary>
        private void AddStatement(Predicate<IStatement> predicate, IStatement statement, List<IStatement> result)        {
            if (predicate(statement)) {
                result.Add(statement);            }
        }
        /// <summary>
        /// Walks this collection in order. When recursively is true, it also descends into for-loop
        /// bodies and into the then branch and, if present, the else branch of if-then-else
        /// statements. Piping statements only have their source and target actions tested, with no
        /// descent into them. Example: for [If(then:[A], else:[B]), C] and an always-true
        /// predicate, the result is If, A, B, C; with recursively false it is If, C.
        /// </summary>
        internal void FindStatements(Predicate<IStatement> predicate, bool recursively, List<IStatement> result)        {
            foreach (IStatement statement in this) {
                AddStatement(predicate, statement, result);
                if (recursively) {
                    switch (statement.StatementStructure) {
                        case StatementStructure.ForLoop:
                            ((statement as IForLoopStatement).Body as StatementCollection).FindStatements(predicate, recursively, result);
                            break;
                        case StatementStructure.IfThenElse:
                            IIfThenElseStatement ifThenElese = (statement as IIfThenElseStatement);
                            (ifThenElese.ThenBranch as StatementCollection).FindStatements(predicate, recursively, result);
                            if (ifThenElese.ElseBranch != null) {
                                (ifThenElese.ElseBranch.Statements as StatementCollection).FindStatements(predicate, recursively, result);
                            }
                            break;
                        case StatementStructure.Piping:
                            IPipingStatement pipingstatement = statement as IPipingStatement;
                            AddStatement(predicate, pipingstatement.SourceAction, result);
                            AddStatement(predicate, pipingstatement.TargetAction, result);
                            break;
                    }
                }            }        }
        /// <summary>
        /// Explicit interface members that forward to the base collection's Count and indexer.
        /// </summary>
        int IStatementCollection.Count        { get { return this.Count; } }
        IStatement IStatementCollection.this[int index]        { get { return this[index]; } }
        #endregion
    }
}

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
    using System.Collections;
    using PritaNor.Blaise.Meta.Runtime.Types;

    /// <summary>
    /// Picks a function identifier from the type found at one position of an applied function. That
    /// position is an argument index, and a negative index is reported as the return type in error
    /// messages.
    /// </summary>
    internal class ArgumentTypeFunctionInformation : TypeFunctionInformation    {
        private Hashtable _mappedFunctions;
        /// <summary>
        /// Position passed to FunctionSignature.GetArgumentType. ORD passes 0 for its first
        /// argument, and TypeFunctionInformationCollection passes -1 for the return type.
        /// </summary>
        private int _argumentIndex;
        internal ArgumentTypeFunctionInformation(int argumentIndex)            : base()        {
            _argumentIndex = argumentIndex;
            _mappedFunctions = new Hashtable();
        }
        /// <summary>
        /// Hashtable.Add throws ArgumentException if the same type is registered twice for one
        /// function.
        /// </summary>
        internal void Add(TypeStructure argumentType, FunctionIdentifier identifier)        {
            _mappedFunctions.Add(argumentType, identifier);
        }
        /// <summary>
        /// Looks up the type at the chosen position. With throwException true, a missing type
        /// throws ArgumentException naming the function and the position; otherwise the method just
        /// returns false.
        /// </summary>
        public override bool IsMapped(IAppliedFunctionExpression appliedFunction, bool throwException)        {
            TypeStructure argumentType = GetArgumentType(appliedFunction);
            bool result = _mappedFunctions.ContainsKey(argumentType);
            if (throwException && !result) {
                throw new ArgumentException(string.Format(
                    "No function identifier specified for {0} with {1} type {2}",
                    new string[] {
                        appliedFunction.ToString(), GetDisplayType(), System.Enum.GetName(
                        typeof(ValueTypes.DataType), argumentType) }));            }
            return result;        }
        /// <summary>
        /// For example, index 0 gives "argument 0" and -1 gives "return ".
        /// </summary>
        private string GetDisplayType()        {
            if (_argumentIndex >= 0) {
                return "argument " + _argumentIndex.ToString();
            }
            return "return ";        }
        private TypeStructure GetArgumentType(IAppliedFunctionExpression appliedFunction)        {
            return FunctionSignature.GetArgumentType(appliedFunction, _argumentIndex);        }
        /// <summary>
        /// The Hashtable indexer returns null for an unmapped type, and unboxing null into
        /// FunctionIdentifier throws. Call IsMapped first, as
        /// TypeFunctionInformationCollection.GetIdentifier does.
        /// </summary>
        public override FunctionIdentifier GetIdentifier(IAppliedFunctionExpression appliedFunction)        {
            return (FunctionIdentifier)_mappedFunctions[GetArgumentType(appliedFunction)];        } }
}

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
    using System.Collections;
    using PritaNor.Blaise.Meta.Runtime.Types;

    /// <summary>
    /// Registry of standard functions and operators keyed by name. Each name is resolved either by
    /// its whole signature or by the type at one position.
    /// </summary>
    internal class TypeFunctionInformationCollection    {
        private Hashtable _mappedFunctions;
        private const int returnTypeIndex = -1;
        internal TypeFunctionInformationCollection()        {
            // Names are compared ordinally and ignoring case, so sqr, Sqr and SQR find the same
            // entry. Registering one name twice throws from Hashtable.Add while this constructor
            // runs.
            _mappedFunctions = new Hashtable(System.StringComparer.OrdinalIgnoreCase);
            //sums:
            SignatureFunctionInformation plus = Add("+");
            plus.Add(FunctionIdentifier.PlusInt, new FunctionSignature(
                TypeStructure.Integer, TypeStructure.Integer, TypeStructure.Integer));
            plus.Add(FunctionIdentifier.PlusReal, new FunctionSignature(
                TypeStructure.Real, TypeStructure.Real, TypeStructure.Real));
            plus.Add(FunctionIdentifier.PlusString, new FunctionSignature(
                TypeStructure.String, TypeStructure.String, TypeStructure.String));
            plus.Add(FunctionIdentifier.PlusDeltaDate, new FunctionSignature(
                TypeStructure.Date, TypeStructure.Date, TypeStructure.DeltaDate));
            plus.Add(FunctionIdentifier.PlusDateInt, new FunctionSignature(
                TypeStructure.Date, TypeStructure.Date, TypeStructure.Integer));
            plus.Add(FunctionIdentifier.PlusDeltaTime, new FunctionSignature(
                TypeStructure.Time, TypeStructure.Time, TypeStructure.DeltaTime));
            plus.Add(FunctionIdentifier.PlusTimeInt, new FunctionSignature(
                TypeStructure.Time, TypeStructure.Time, TypeStructure.Integer));
            plus.Add(FunctionIdentifier.PlusTime, new FunctionSignature(
                TypeStructure.Time, TypeStructure.Time, TypeStructure.Time));
            plus.Add(FunctionIdentifier.UnaryPlusInt, new FunctionSignature(
                TypeStructure.Integer, TypeStructure.Integer));
            plus.Add(FunctionIdentifier.UnaryPlusReal, new FunctionSignature(
                TypeStructure.Real, TypeStructure.Real));
            plus.Add(FunctionIdentifier.PlusSet, new FunctionSignature(
                TypeStructure.Set, TypeStructure.Set, TypeStructure.Enumeration));
            //minus:
            SignatureFunctionInformation minus = Add("-");
            minus.Add(FunctionIdentifier.MinusInt, new FunctionSignature(
                TypeStructure.Integer, TypeStructure.Integer, TypeStructure.Integer));
            minus.Add(FunctionIdentifier.MinusReal, new FunctionSignature(
                TypeStructure.Real, TypeStructure.Real, TypeStructure.Real));
            minus.Add(FunctionIdentifier.MinusDeltaTime, new FunctionSignature(
                TypeStructure.Time, TypeStructure.Time, TypeStructure.DeltaTime));
            minus.Add(FunctionIdentifier.MinusTimeInt, new FunctionSignature(
                TypeStructure.Time, TypeStructure.Time, TypeStructure.Integer));
            minus.Add(FunctionIdentifier.MinusDeltaDate, new FunctionSignature(
                TypeStructure.Date, TypeStructure.Date, TypeStructure.DeltaDate));
            minus.Add(FunctionIdentifier.MinusDateInt, new FunctionSignature(
                TypeStructure.Date, TypeStructure.Date, TypeStructure.Integer));
            minus.Add(FunctionIdentifier.MinusDate, new FunctionSignature(
                TypeStructure.Integer, TypeStructure.Date, TypeStructure.Date));
            minus.Add(FunctionIdentifier.MinusTime, new FunctionSignature(
                TypeStructure.Time, TypeStructure.Time, TypeStructure.Time));
            minus.Add(FunctionIdentifier.NegateInt, new FunctionSignature(
                TypeStructure.Integer, TypeStructure.Integer));
            minus.Add(FunctionIdentifier.NegateReal, new FunctionSignature(
                TypeStructure.Real, TypeStructure.Real));
            minus.Add(FunctionIdentifier.MinusSet, new FunctionSignature(
                TypeStructure.Set, TypeStructure.Set, TypeStructure.Enumeration));
            //multiply:
            ArgumentTypeFunctionInformation mult = Add("*", returnTypeIndex);
            mult.Add(TypeStructure.Integer, FunctionIdentifier.MultInt);
            mult.Add(TypeStructure.Real, FunctionIdentifier.MultReal);
            //sqr:
            ArgumentTypeFunctionInformation sqr = Add("SQR", returnTypeIndex);
            sqr.Add(TypeStructure.Integer, FunctionIdentifier.SqrInt);
            sqr.Add(TypeStructure.Real, FunctionIdentifier.SqrReal);
            //max:
            ArgumentTypeFunctionInformation max = Add("MAX", returnTypeIndex);
            max.Add(TypeStructure.Integer, FunctionIdentifier.MaxInt);
            max.Add(TypeStructure.Real, FunctionIdentifier.MaxReal);
            //min:
            ArgumentTypeFunctionInformation min = Add("MIN", returnTypeIndex);
            min.Add(TypeStructure.Integer, FunctionIdentifier.MinInt);
            min.Add(TypeStructure.Real, FunctionIdentifier.MinReal);
            //abs:
            ArgumentTypeFunctionInformation abs = Add("ABS", returnTypeIndex);
            abs.Add(TypeStructure.Integer, FunctionIdentifier.AbsInt);
            abs.Add(TypeStructure.Real, FunctionIdentifier.AbsReal);
            //random:
            ArgumentTypeFunctionInformation random = Add("RANDOM", returnTypeIndex);
            random.Add(TypeStructure.Integer, FunctionIdentifier.RandomInt);
            random.Add(TypeStructure.Real, FunctionIdentifier.RandomReal);
            //pow:
            ArgumentTypeFunctionInformation pow = Add("**", returnTypeIndex);
            pow.Add(TypeStructure.Integer, FunctionIdentifier.PowerInt);
            pow.Add(TypeStructure.Real, FunctionIdentifier.PowerReal);
            //pow:
            ArgumentTypeFunctionInformation pow2 = Add("POW", returnTypeIndex);
            pow2.Add(TypeStructure.Integer, FunctionIdentifier.PowerInt);
            pow2.Add(TypeStructure.Real, FunctionIdentifier.PowerReal);
            //ord:
            ArgumentTypeFunctionInformation ord = Add("ORD", 0);
            ord.Add(TypeStructure.Enumeration, FunctionIdentifier.OrdEnum);            ord.Add(TypeStructure.String, FunctionIdentifier.OrdString);
        }
        /// <summary>
        /// Registers a name resolved by signature and returns the new entry so that the constructor
        /// can fill it.
        /// </summary>
        private SignatureFunctionInformation Add(string functionName)        {
            SignatureFunctionInformation result = new SignatureFunctionInformation();
            _mappedFunctions.Add(functionName, result);            return result;
        }
        /// <summary>
        /// Registers a name resolved by the type at argumentIndex, where -1 selects the return
        /// type.
        /// </summary>
        private ArgumentTypeFunctionInformation Add(
            string functionName, int argumentIndex)        {
            ArgumentTypeFunctionInformation result = new ArgumentTypeFunctionInformation(argumentIndex);            _mappedFunctions.Add(functionName, result);
            return result;
        }
        /// <summary>
        /// Only tells whether the name is registered, ignoring case. It does not check that the
        /// types fit.
        /// </summary>
        public bool IsMapped(string functionName)        {
            return _mappedFunctions.ContainsKey(functionName);
        }
        /// <summary>
        /// The name must be registered, as IsMapped(string) reports; for an unknown name
        /// GetFunctionInformation returns null. Type coverage is checked with throwException true,
        /// so an unmapped type throws ArgumentException before the lookup. Example: MAX with an
        /// integer result gives MaxInt.
        /// </summary>
        public FunctionIdentifier GetIdentifier(IAppliedFunctionExpression appliedFunction)        {
            string functionName = appliedFunction.FunctionName.Name;
            TypeFunctionInformation functionInformation = GetFunctionInformation(functionName);
            functionInformation.IsMapped(appliedFunction, true);            return functionInformation.GetIdentifier(appliedFunction);
        }
        /// <summary>
        /// Returns null for an unregistered name, because the Hashtable indexer does.
        /// </summary>
        private TypeFunctionInformation GetFunctionInformation(string functionName)        {
            return (TypeFunctionInformation)_mappedFunctions[functionName];        }
    }
}

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
    /// <summary>
    /// Base that pairs a function identifier fixed at construction with a name. Each subclass works
    /// out the result type from the actual arguments.
    /// </summary>
    internal abstract class BaseFunctionInformation : IBaseFunctionInformation    {
        private FunctionIdentifier _id;
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned through the internal setter.
        /// </summary>
        private string _functionName;
        internal BaseFunctionInformation(FunctionIdentifier id)        {
            _id = id;
        }
        public FunctionIdentifier ID        { get { return _id; } }
        public string FunctionName        {
            get { return _functionName; }
            internal set { _functionName = value; }
        }
        public abstract Types.IBaseTypeName GetReturnType(Expressions.IExpressionCollection arguments);
    }
}

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
    /// <summary>
    /// Function name that carries plain text. Its XML value and its clones both use that text.
    /// </summary>
    internal class DatamodelFunctionName : FunctionName, IDatamodelFunctionName    {
        private string _name;
        /// <summary>
        /// A null or empty name throws ArgumentNullException, so Name is never empty.
        /// </summary>
        internal DatamodelFunctionName(string name)            : base()        {
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentNullException(
                    "Function Name may noe be empty");
            }
            _name = name;
        }
        public override FunctionNameStructure FunctionNameStructure
        {
            get { return FunctionNameStructure.Datamodel; }
        }
        public string Name
        {
            get { return _name; }
        }
        protected override string GetXmlValue()
        {
            return Name;
        }
        /// <summary>
        /// Builds a new instance from the same name, so the copy passes the same constructor check.
        /// </summary>
        internal override FunctionName Clone()
        {
            return new DatamodelFunctionName(Name);
        }
    }
}
