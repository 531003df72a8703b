/*
 * Provides the built-in functions of an expression evaluator as small classes, each of which turns
 * its inputs into a new expression value or data object. Value functions receive arguments that
 * are already evaluated. Data-field and block functions receive the unevaluated argument
 * expressions plus check settings, so they can inspect answer status and special answers before
 * any comparison. Record, range, external and name-part functions each take their own kind of
 * input. Collection classes register instances in their constructors, and their indexers fetch one
 * by FunctionIdentifier, which each concrete function reports through ID. Division and logarithm
 * report a computation error on invalid input and return an erroneous default value.
 */
using PritaNor.Blaise.Data.DataStructure.DataBlockItems;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions {

    /// <summary>
    /// Registry of the functions that work on data fields rather than on plain values. The
    /// constructor fills it with seven instances, and the indexer fetches one by identifier.
    /// </summary>
    public class DataFieldFunctionCollection
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ComputableFunctionCollection {
        public DataFieldFunctionCollection() {
            Add(new EqualDataFieldFunction());
            Add(new NotEqualFieldFunction());
            Add(new ClassificationSubLevelFunction());
            Add(new SetElementFunction());
            Add(new IsIncompleteFunction());
            Add(new PlusSetDataFieldFunction());
            Add(new MinusSetDataFieldFunction());
        }
        /// <summary>
        /// The as cast gives null when the item stored under the identifier is not a
        /// DataFieldFunction, so callers get either the typed function or null.
        /// </summary>
        public PritaNor.Blaise.Data.DataStructure.ComputableFunctions.DataFieldFunction
            this[PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier id] { get { return GetItem(id) as PritaNor.Blaise.Data.DataStructure.ComputableFunctions.DataFieldFunction; } }
    }
    /// <summary>
    /// Formats a date argument as text, with an optional second argument that holds a custom format
    /// string.
    /// </summary>
    internal class DateToStrFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public DateToStrFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            // The first argument must convert to a date, and a missing or unconvertible value is
            // left to Convert.ToDate to handle.
            System.DateTime date = Convert.ToDate(arguments[0]);
            // The default format is used when there is no second argument or when it converts to
            // null or empty text. It gives day and month without leading zeros and a four-digit
            // year, separated by hyphens.
            string format = arguments.Count > 1 && !string.IsNullOrEmpty(Convert.ToString(arguments[1])) ? Convert.ToString(arguments[1]) : "d-M-yyyy";
            // The invariant culture keeps the result from depending on the current thread
            // culture's calendar or digits.
            return new StringExpressionValue(date.ToString(format, System.Globalization.CultureInfo.InvariantCulture));
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.DateToStr;
            }
        }
    }
    internal class DayFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public DayFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            // Gives the day of the month, 1 to 31, of the date argument.
            return new IntegerExpressionValue(Convert.ToDate(arguments[0]).Day);
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Day;
            }
        }
    }
    /// <summary>
    /// Builds a date difference from three integer arguments, read as years, months and days.
    /// </summary>
    internal class DeltaDateFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public DeltaDateFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            // Exactly the first three arguments are read, by position. The values are stored as
            // given, with no normalisation, so 0 years and 14 months stays 14 months.
            return new DeltaDateExpressionValue(new DeltaDate {
                Years = Convert.ToInt(arguments[0]),
                Months = Convert.ToInt(arguments[1]),
                Days = Convert.ToInt(arguments[2])
            });
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.DeltaDate;
            }
        }
    }
    /// <summary>
    /// Builds a time difference either from hours, minutes and seconds or from a single number of
    /// seconds.
    /// </summary>
    internal class DeltaTimeFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public DeltaTimeFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            System.TimeSpan span;
            // Only a count of exactly three selects the hours, minutes and seconds form. Any other
            // count reads just the first argument as seconds.
            if (arguments.Count == 3) {
                span = new System.TimeSpan(Convert.ToInt(arguments[0]), Convert.ToInt(arguments[1]), Convert.ToInt(arguments[2]));
            } else {
                // TimeSpan normalises the seconds, so 3700 becomes 1 hour, 1 minute and 40
                // seconds. A negative count gives a negative span.
                span = new System.TimeSpan(0, 0, Convert.ToInt(arguments[0]));
            }
            return new DeltaTimeExpressionValue(span);
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.DeltaTime;
            }
        }
    }
    /// <summary>
    /// Gives how many levels a dotted classification code has.
    /// </summary>
    internal class DepthFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public DepthFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            // Null, empty or whitespace-only codes keep depth 0.
            int depth = 0;
            string classification = Convert.ToClassification(arguments[0]);
            if (!string.IsNullOrWhiteSpace(classification)) {
                // Depth is one more than the number of dots. For example, "4.2.7" has two dots and
                // gives 3, and "4" gives 1.
                depth = 1 + System.Linq.Enumerable.Count(classification, ch => ch == '.');
            }
            return new IntegerExpressionValue(depth);
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Depth;
            }
        }
    }
    /// <summary>
    /// Integer division that truncates toward zero, so 7 div 2 gives 3 and -7 div 2 gives -3 (from
    /// -3.5).
    /// </summary>
    public class DivFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public DivFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            // The denominator is read first so that zero can be caught before any division takes
            // place.
            decimal denominator = Convert.ToReal(arguments[1]);
            if (denominator != decimal.Zero) {
                return new IntegerExpressionValue(Evaluate(Convert.ToReal(arguments[0]), denominator));
            }
            // On a zero denominator the error is reported, and an erroneous integer default is
            // returned instead of throwing.
            NotifyComputationError(denominator);
            return ExpressionContext.GetDefaultValue(ExpressionType.Integer, ExpressionStatus.Erroneous);
        }
        /// <summary>
        /// Shared helper that works in decimal and drops the fractional part with Truncate. It does
        /// not guard against a zero denominator, so callers must check for it first.
        /// </summary>
        internal static decimal Evaluate(decimal n, decimal denominator) {
            return System.Math.Truncate(n / denominator);
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Div;
            }
        }
    }
    /// <summary>
    /// Real division in decimal arithmetic, so 1 / 3 gives a 28-digit decimal fraction rather than
    /// a double approximation.
    /// </summary>
    public class DivisionReal
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public DivisionReal() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            // A zero denominator takes the same path as in DivFunction, but the erroneous default
            // has the Real type.
            decimal denominator = Convert.ToReal(arguments[1]);
            if (denominator != decimal.Zero) {
                return new RealExpressionValue(Convert.ToReal(arguments[0]) / denominator);
            }
            NotifyComputationError(denominator);
            return ExpressionContext.GetDefaultValue(ExpressionType.Real, ExpressionStatus.Erroneous);
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.DivisionReal;
            }
        }
    }
    /// <summary>
    /// Tests whether the first text ends with the second text, ignoring case.
    /// </summary>
    internal class EndsWithFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public EndsWithFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            bool result = false;
            string text = Convert.ToString(arguments[0]);
            string suffix = Convert.ToString(arguments[1]);
            // If either argument converts to null, the result stays false.
            if (text != null && suffix != null) {
                // The comparison is ordinal, so it ignores culture rules. An empty suffix always
                // matches.
                result = text.EndsWith(suffix, System.StringComparison.OrdinalIgnoreCase);
            }
            return new BoolExpressionValue(result);
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.EndsWith;
            }
        }
    }
    /// <summary>
    /// Equality for block-level operands. The left side must implement ISupportEquals, and the
    /// right side decides how it is compared.
    /// </summary>
    internal class EqualBlockFieldFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.BlockFunction {
        public EqualBlockFieldFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionCollection arguments, PritaNor.Blaise.Data.DataStructure.ICheckSettings settings) {
            ISupportEquals left = arguments[0] as ISupportEquals;
            IExpression right = arguments[1];
            switch (right.ExpressionKind) {
            case ExpressionKind.NamedDataObject:
                // A named data object on the right is compared through the left side's own Equals,
                // which receives the settings.
                return new BoolExpressionValue(left.Equals(right as INamedDataObject, settings));
            case ExpressionKind.AnswerStatus:
                AnswerStatusExpression statusExpression = right as AnswerStatusExpression;
                // An answer-status operand compares the status of the left field, so the first
                // argument must also be a Field here.
                return new BoolExpressionValue((arguments[0] as Field).GetAnswerStatus(settings) == statusExpression.Status);
            default:
                // Any other right-hand kind is simply unequal, and no error is raised.
                return new BoolExpressionValue(false);
            }
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.EqualBlock;
            }
        }
    }
    /// <summary>
    /// Equality where at least one side is a data field or field property. It handles answer
    /// status, special answers and empty values before it compares actual values.
    /// </summary>
    public class EqualDataFieldFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.DataFieldFunction {
        public EqualDataFieldFunction() { }
        /// <summary>
        /// An expression counts as an owner of a named data value only when it is a data field or a
        /// field property.
        /// </summary>
        internal static bool IsNamedDataValueOwner(PritaNor.Blaise.Data.DataStructure.IExpression expr) {
            return expr is IDataField || expr is IFieldProperty;
        }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionCollection arguments, PritaNor.Blaise.Data.DataStructure.ICheckSettings settings) {
            IExpression owner = null;
            IExpression other = null;
            // The first argument is preferred as owner. This makes "x = 5" and "5 = x" take the
            // same path, with x as owner.
            if (IsNamedDataValueOwner(arguments[0])) {
                owner = arguments[0];
                other = arguments[1];
            } else if (IsNamedDataValueOwner(arguments[1])) {
                owner = arguments[1];
                other = arguments[0];
            } else {
                // With no owner on either side, only the right-hand kind is inspected. A special
                // answer gives false, and an answer status gives true only when that status is
                // Response.
                switch (arguments[1].ExpressionKind) {
                case ExpressionKind.SpecialAnswer:
                    return new BoolExpressionValue(false);
                case ExpressionKind.AnswerStatus:
                    return new BoolExpressionValue((arguments[1] as AnswerStatusExpression).Status == PritaNor.Blaise.Data.DataValues.AnswerStatus.Response);
                default:
                    // Any other pair of kinds is rejected with an ArgumentException that names
                    // both kinds.
                    throw new System.ArgumentException(string.Format("EqualDataFieldFunction: Unexpected arguments of kind {0} and {1}", arguments[0].ExpressionKind, arguments[1].ExpressionKind));
                }
            }
            // The owner's value is read once with the current settings and used by every branch
            // below.
            PritaNor.Blaise.Data.DataValues.IDataValue value = (owner as IDataValueOwner).GetValue(settings);
            BoolExpressionValue result = new BoolExpressionValue(false);
            IExpressionValue otherValue = null;
            switch (other.ExpressionKind) {
            case ExpressionKind.NamedDataObject:
                // When both sides own values, their core data values are compared directly, and
                // the answer-status rules further down are skipped.
                if (IsNamedDataValueOwner(other)) {
                    return new BoolExpressionValue(((PritaNor.Blaise.Data.DataValues.ICoreDataValue)value).Equals((PritaNor.Blaise.Data.DataValues.ICoreDataValue)(other as IDataValueOwner).GetValue(settings)));
                }
                // A named data object that is not an owner is turned into an expression value and
                // compared below like a literal.
                otherValue = ExpressionContext.ToExpressionValue((other as IDataValueOwner).GetValue(settings));
                break;
            case ExpressionKind.AnswerStatus:
                // Comparing with an answer status checks only the status. For example, an empty
                // field compared with the empty status gives true.
                return new BoolExpressionValue(value.AnswerStatus == (other as AnswerStatusExpression).Status);
            case ExpressionKind.SpecialAnswer:
                // A special answer matches only when the field holds a special answer whose name
                // is the same, ignoring case.
                return new BoolExpressionValue(value.AnswerStatus == PritaNor.Blaise.Data.DataValues.AnswerStatus.SpecialAnswer && System.StringComparer.OrdinalIgnoreCase.Equals(value.SpecialAnswer, (other as SpecialAnswerExpression).SpecialAnswer));
            case ExpressionKind.ExpressionValue:
                otherValue = other as IExpressionValue;
                break;
            }
            // Values are compared only when the owner has a response, or when compatibility
            // behaviour is set and the type is not string. Under that setting an empty numeric
            // field is still compared by value, while an empty string field gives false.
            if (value.AnswerStatus == PritaNor.Blaise.Data.DataValues.AnswerStatus.Response
                || settings.CompareEvaluationBehaviour == PritaNor.Blaise.Instrument.Settings.CompareEvaluationBehaviour.Blaise4Compatible && value.DataType != PritaNor.Blaise.Meta.ValueTypes.DataType.String) {
                if (otherValue != null) {
                    // The comparison is handed to the value function registered under Equal, which
                    // receives the owner's value and the other value as a pair.
                    return ExpressionContext.ValueFunctions[PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Equal].Evaluate(ToExpressionValueCollection(owner as IDataValueOwner, otherValue, settings));
                }
            }
            // A false result for an empty owner is marked Unknown under UseResultStatus, so it
            // differs from a plain false. This happens only on the fall-through path.
            if (settings.ExpressionEvaluationBehaviour == PritaNor.Blaise.Instrument.Settings.ExpressionEvaluationBehaviour.UseResultStatus && value.AnswerStatus == PritaNor.Blaise.Data.DataValues.AnswerStatus.Empty) {
                result.ExpressionStatus = ExpressionStatus.Unknown;
            }
            return result;
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Equal;
            }
        }
    }
    /// <summary>
    /// Equality of two evaluated values. It relies entirely on the first value's Equals override,
    /// so its meaning depends on that value's type.
    /// </summary>
    public class EqualValueFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public EqualValueFunction() { }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Equal;
            }
        }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            return new BoolExpressionValue(arguments[0].Equals(arguments[1]));
        }
    }
    /// <summary>
    /// Always evaluates to false, whatever its arguments.
    /// </summary>
    internal class ErrorFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public ErrorFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            return new BoolExpressionValue(false);
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Error;
            }
        }
    }
    /// <summary>
    /// Gives e raised to the argument. The work is done in double and cast back to decimal, so
    /// precision is that of double.
    /// </summary>
    internal class ExpFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public ExpFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            // A result too large for decimal makes the cast throw an OverflowException, so
            // arguments above about 66 fail.
            return new RealExpressionValue((decimal)System.Math.Exp((double)Convert.ToReal(arguments[0])));
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Exp;
            }
        }
    }
    /// <summary>
    /// Base for functions that also need an External object besides their argument values.
    /// </summary>
    internal abstract class ExternalFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ComputableFunction {
        protected ExternalFunction() { }
        public abstract PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.External external, PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments);
    }
    /// <summary>
    /// Registry of the two external functions, search and result, fetched by identifier through the
    /// typed indexer.
    /// </summary>
    internal class ExternalFunctionCollection
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ComputableFunctionCollection {
        internal ExternalFunctionCollection() {
            Add(new SearchFunction());
            Add(new ResultFunction());
        }
        public PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ExternalFunction
            this[PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier id] { get { return GetItem(id) as PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ExternalFunction; } }
    }
    /// <summary>
    /// Picks one member out of a named data array, given a nesting depth and an index as its two
    /// arguments.
    /// </summary>
    internal class ExtractArrayMemberFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ExtractNamePartFunction {
        public ExtractArrayMemberFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IDataObject
            Evaluate(PritaNor.Blaise.Meta.Runtime.Types.IArrayType arrayType, PritaNor.Blaise.Data.DataStructure.ICheckSettings settings, PritaNor.Blaise.Data.DataStructure.INamedDataArray array, PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            int depth = Convert.ToInt(arguments[0]);
            int index = Convert.ToInt(arguments[1]);
            IDataObject member = null;
            // Clamping happens only when settings pretend results are always correct. In every
            // other mode the index passes through unchanged.
            if (settings.ExpressionEvaluationBehaviour == PritaNor.Blaise.Instrument.Settings.ExpressionEvaluationBehaviour.PretendResultsAreAlwaysCorrect) {
                PritaNor.Blaise.Meta.Runtime.Types.IIndexType indexType = GetIndexType(arrayType, depth);
                if (indexType != null) {
                    // The index is clamped into the index type's range. With MinIndex 1 and
                    // MaxIndex 10, an index of 0 becomes 1 and 12 becomes 10. When there is no
                    // MaxIndex, only the lower bound applies.
                    if (index < indexType.MinIndex) {
                        index = indexType.MinIndex;
                    } else if (indexType.MaxIndex.HasValue) {
                        if (index > indexType.MaxIndex.Value) {
                            index = indexType.MaxIndex.Value;
                        }
                    }
                }
            }
            // The index may already be clamped. The member is only looked up when there is an
            // array.
            if (array != null) {
                member = PritaNor.Blaise.Data.DataStructure.DataBlockItems.ExtractedCollection.Create(array, index, depth);
            }
            if (member != null) {
                return member;
            }
            // A null array or a failed lookup gives a DummyNamedObject, so the result is never
            // null.
            return new DummyNamedObject();
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.ExtractArrayMember;
            }
        }
        /// <summary>
        /// Walks down nested array types to the index type at the given depth.
        /// </summary>
        private static PritaNor.Blaise.Meta.Runtime.Types.IIndexType GetIndexType(PritaNor.Blaise.Meta.Runtime.Types.IArrayType arrayType, int depth) {
            if (arrayType == null) {
                return null;
            }
            // Depth 0 or below gives this array's own index type. The as cast gives null when that
            // type is not an index type.
            if (depth <= 0) {
                return arrayType.MetaEntity.GetType(arrayType.IndexType) as PritaNor.Blaise.Meta.Runtime.Types.IIndexType;
            }
            // Each level descends into the member type. If a member is not itself an array, the
            // next call receives null and returns null, so clamping is skipped.
            return GetIndexType(arrayType.MetaEntity.GetType(arrayType.MemberType) as PritaNor.Blaise.Meta.Runtime.Types.IArrayType, depth - 1);
        }
    }
    /// <summary>
    /// Picks the child with the given name from the members of a named data array, using the
    /// members' meta type to resolve the name.
    /// </summary>
    internal class ExtractBlockChildFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ExtractNamePartFunction {
        public ExtractBlockChildFunction() { }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.ExtractBlockChild;
            }
        }
        public override PritaNor.Blaise.Data.DataStructure.IDataObject
            Evaluate(PritaNor.Blaise.Meta.Runtime.Types.IArrayType arrayType, PritaNor.Blaise.Data.DataStructure.ICheckSettings settings, PritaNor.Blaise.Data.DataStructure.INamedDataArray array, PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            string childName = Convert.ToString(arguments[0]);
            IDataObject child = null;
            // Both the array and its type are needed, because the child is resolved against the
            // member type.
            if (array != null && arrayType != null) {
                child = PritaNor.Blaise.Data.DataStructure.DataBlockItems.ExtractedCollection.Create(array, childName, arrayType.MetaEntity.GetType(arrayType.MemberType));
            }
            if (child != null) {
                return child;
            }
            // As with array members, a missing child gives a DummyNamedObject rather than null.
            return new DummyNamedObject();
        }
    }
    /// <summary>
    /// Base for functions that resolve part of a name, such as an array member or a block child.
    /// They return a data object rather than an expression value.
    /// </summary>
    internal abstract class ExtractNamePartFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ComputableFunction {
        protected ExtractNamePartFunction() { }
        public abstract PritaNor.Blaise.Data.DataStructure.IDataObject
            Evaluate(PritaNor.Blaise.Meta.Runtime.Types.IArrayType arrayType, PritaNor.Blaise.Data.DataStructure.ICheckSettings settings, PritaNor.Blaise.Data.DataStructure.INamedDataArray array, PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments);
    }
    /// <summary>
    /// Registry of the two name-part functions, fetched by identifier through the typed indexer.
    /// </summary>
    internal class ExtractNamePartFunctionCollection
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ComputableFunctionCollection {
        internal ExtractNamePartFunctionCollection() {
            Add(new ExtractArrayMemberFunction());
            Add(new ExtractBlockChildFunction());
        }
        public PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ExtractNamePartFunction
            this[PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier id] { get { return GetItem(id) as PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ExtractNamePartFunction; } }
    }
    /// <summary>
    /// Repeats a text a given number of times.
    /// </summary>
    internal class FillFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public FillFunction() { }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Fill;
            }
        }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            string text = Convert.ToString(arguments[0]);
            int count = Convert.ToInt(arguments[1]);
            // For example, "ab" with count 3 gives "ababab", and count 0 gives an empty string. A
            // negative count makes Enumerable.Repeat throw ArgumentOutOfRangeException, and null
            // text repeats as empty.
            return new StringExpressionValue(string.Concat(System.Linq.Enumerable.Repeat(text, count)));
        }
    }
    /// <summary>
    /// Turns the record's form status into an enumeration value.
    /// </summary>
    internal class FormStatusFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.RecordFunction {
        public FormStatusFunction() { }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.FormStatus;
            }
        }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IDataRecord record) {
            if (record != null) {
                // The status is shifted up by one, so the first form status becomes 1. This leaves
                // 0 free for the missing record.
                return new EnumerationExpressionValue(1 + (int)record.FormStatus);
            }
            // A null record gives 0 rather than an error.
            return new EnumerationExpressionValue(0);
        }
    }
    /// <summary>
    /// Gives the fractional part with the sign of the input, so 2.75 gives 0.75 and -2.75 gives
    /// -0.75.
    /// </summary>
    internal class FracFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public FracFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            decimal number = Convert.ToReal(arguments[0]);
            return new RealExpressionValue(number - System.Math.Truncate(number));
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Frac;
            }
        }
    }
    /// <summary>
    /// The greater-or-equal test, like the other comparisons below, is left to
    /// IDataExpressionValue. The first argument must implement it.
    /// </summary>
    internal class GreaterEqualFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public GreaterEqualFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            return new BoolExpressionValue((arguments[0] as IDataExpressionValue).GreaterEqual(arguments[1] as IDataExpressionValue));
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.GreaterEqual;
            }
        }
    }
    /// <summary>
    /// Strict greater-than, delegated to the first argument's IDataExpressionValue implementation.
    /// </summary>
    internal class GreaterFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public GreaterFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            return new BoolExpressionValue((arguments[0] as IDataExpressionValue).Greater(arguments[1] as IDataExpressionValue));
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Greater;
            }
        }
    }
    /// <summary>
    /// Gives the hour, 0 to 23, of the time argument.
    /// </summary>
    internal class HourFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public HourFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            return new IntegerExpressionValue(Convert.ToTime(arguments[0]).Hour);
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Hour;
            }
        }
    }
    /// <summary>
    /// Tests whether an enumeration value lies in a set of enum ranges. The range collection is
    /// taken to be an IEnumRangeCollection.
    /// </summary>
    internal class InEnumRangeFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.RangeFunction {
        public InEnumRangeFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValue value, PritaNor.Blaise.Meta.Runtime.Types.IRangeCollection rangeCollection) {
            // The value is reduced to its integer enumeration code before the range test.
            return new BoolExpressionValue((rangeCollection as PritaNor.Blaise.Meta.Runtime.Expressions.IEnumRangeCollection).Contains(Convert.ToEnumeration(value)));
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.InEnumRange;
            }
        }
    }
    internal class InNumberRangeFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.RangeFunction {
        public InNumberRangeFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValue value, PritaNor.Blaise.Meta.Runtime.Types.IRangeCollection rangeCollection) {
            // As InEnumRange: the range collection is taken to be of the matching kind.
            return new BoolExpressionValue((rangeCollection as PritaNor.Blaise.Meta.Runtime.Types.INumberRangeCollection).Contains(Convert.ToReal(value)));
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.InNumberRange;
            }
        }
    }
    /// <summary>
    /// Tests whether an enumeration value is one of the elements of a set value.
    /// </summary>
    internal class InSetFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public InSetFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            int element = Convert.ToEnumeration(arguments[0]);
            // The set converts to a sequence of integer codes. LINQ Contains searches it linearly,
            // so duplicates have no effect on the result.
            return new BoolExpressionValue(System.Linq.Enumerable.Contains<int>(Convert.ToSet(arguments[1]), element));
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.InSet;
            }
        }
    }
    internal class InStringRangeFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.RangeFunction {
        public InStringRangeFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValue value, PritaNor.Blaise.Meta.Runtime.Types.IRangeCollection rangeCollection) {
            // As InEnumRange: the range collection is taken to be of the matching kind.
            return new BoolExpressionValue((rangeCollection as PritaNor.Blaise.Meta.Runtime.Types.IStringRangeCollection).Contains(Convert.ToString(value)));
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.InStringRange;
            }
        }
    }
    /// <summary>
    /// Truncates toward zero but keeps the real type, so 3.7 gives 3 and -3.7 gives -3.
    /// </summary>
    internal class IntFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public IntFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            return new RealExpressionValue(System.Math.Truncate(Convert.ToReal(arguments[0])));
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Int;
            }
        }
    }
    /// <summary>
    /// Tests whether a classification answer stops short of a leaf of its classification tree.
    /// </summary>
    internal class IsIncompleteFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.DataFieldFunction {
        public IsIncompleteFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionCollection arguments, PritaNor.Blaise.Data.DataStructure.ICheckSettings settings) {
            // The argument is taken to be a data-value owner, and it must also be a DataField when
            // it has a response.
            PritaNor.Blaise.Data.DataValues.IDataValue value = (arguments[0] as IDataValueOwner).GetValue(settings);
            if (value.AnswerStatus == PritaNor.Blaise.Data.DataValues.AnswerStatus.Response) {
                DataField field = arguments[0] as DataField;
                // The classification type is found from the field definition's type name in its
                // meta entity.
                PritaNor.Blaise.Meta.Runtime.Types.IClassificationType classificationType = field.Definition.MetaEntity.GetType(field.Definition.TypeName) as PritaNor.Blaise.Meta.Runtime.Types.IClassificationType;
                string code = ((PritaNor.Blaise.Data.DataValues.IDataValue<string>)(value as PritaNor.Blaise.Data.DataValues.IClassificationValue)).Value;
                PritaNor.Blaise.Meta.Runtime.Types.IClassificationItem item = classificationType.GetItem(code);
                // A code that is not in the classification counts as incomplete, and so does a
                // code whose item has sub-items. Only a known leaf gives false.
                return new BoolExpressionValue(item == null || item.Items.Count > 0);
            }
            // Without a response the answer is true, but the result carries a status taken from
            // the answer status, such as empty or special answer.
            return new BoolExpressionValue(true) { ExpressionStatus = ToExpressionStatus(value.AnswerStatus) };
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.IsIncomplete;
            }
        }
    }
    /// <summary>
    /// Numbers a date by days, with DateTime's first day counted as 1.
    /// </summary>
    internal class JulianFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public JulianFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            System.DateTime start = new System.DateTime(1, 1, 1);
            // Days since the first day, plus one, so that first day gives 1 and the day after
            // gives 2.
            return new IntegerExpressionValue(Convert.ToDate(arguments[0]).Subtract(start).Days + 1);
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Julian;
            }
        }
    }
    /// <summary>
    /// Base for boolean functions that support lazy evaluation. It gives subclasses helpers that
    /// test and combine argument statuses.
    /// </summary>
    public abstract class LazyBooleanFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        protected LazyBooleanFunction() { }
        /// <summary>
        /// True only when the value has a correct status and its boolean equals the expected value.
        /// An erroneous or unknown value never matches, whatever its boolean.
        /// </summary>
        protected internal static bool
            HasCorrectValue(PritaNor.Blaise.Data.DataStructure.IExpressionValue value, bool expected) { return Convert.IsCorrect(value) && Convert.ToBoolean(value) == expected; }
        /// <summary>
        /// Combines the statuses of the first two arguments with Convert.Minimum, so at least two
        /// arguments are required.
        /// </summary>
        protected internal static PritaNor.Blaise.Data.DataStructure.ExpressionStatus
            GetMinimum(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) { return Convert.Minimum(arguments[0].ExpressionStatus, arguments[1].ExpressionStatus); }
        /// <summary>
        /// Reports true here, and every subclass inherits it unless it overrides the property.
        /// </summary>
        public override bool SupportsLazyEvaluation { get { return true; } }
    }
    /// <summary>
    /// Gives the length of a text in UTF-16 code units.
    /// </summary>
    internal class LenFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public LenFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            int length = 0;
            string text = Convert.ToString(arguments[0]);
            // Null or empty text gives 0, so a missing value does not throw.
            if (!string.IsNullOrEmpty(text)) {
                length = text.Length;
            }
            return new IntegerExpressionValue(length);
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Len;
            }
        }
    }
    public class LessEqualFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public LessEqualFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            return new BoolExpressionValue((arguments[0] as IDataExpressionValue).LessEqual(arguments[1] as IDataExpressionValue));
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.LessEqual;
            }
        }
    }
    internal class LessFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public LessFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            return new BoolExpressionValue((arguments[0] as IDataExpressionValue).Less(arguments[1] as IDataExpressionValue));
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Less;
            }
        }
    }
    /// <summary>
    /// Natural logarithm, computed in double and cast back to decimal.
    /// </summary>
    public class LnFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public LnFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            decimal number = Convert.ToReal(arguments[0]);
            // Only positive input is accepted. Zero or a negative number is reported as a
            // computation error and gives an erroneous real default.
            if (number > decimal.Zero) {
                return new RealExpressionValue((decimal)System.Math.Log((double)number));
            }
            NotifyComputationError(number);
            return ExpressionContext.GetDefaultValue(ExpressionType.Real, ExpressionStatus.Erroneous);
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.Ln;
            }
        }
    }
    /// <summary>
    /// Lower-cases a text using the current culture's rules, because ToLower is called without a
    /// culture.
    /// </summary>
    internal class LowerCaseFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public LowerCaseFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            return new StringExpressionValue(Convert.ToString(arguments[0]).ToLower());
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.LowerCase;
            }
        }
    }
    /// <summary>
    /// Gives the larger of two integer arguments.
    /// </summary>
    internal class MaxIntFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public MaxIntFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            return new IntegerExpressionValue(System.Math.Max(Convert.ToInteger(arguments[0]), Convert.ToInteger(arguments[1])));
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.MaxInt;
            }
        }
    }
    /// <summary>
    /// Gives the larger of two real arguments, compared as decimals.
    /// </summary>
    internal class MaxRealFunction
        : PritaNor.Blaise.Data.DataStructure.ComputableFunctions.ValueFunction {
        public MaxRealFunction() { }
        public override PritaNor.Blaise.Data.DataStructure.IExpressionValue
            Evaluate(PritaNor.Blaise.Data.DataStructure.IExpressionValueCollection arguments) {
            return new RealExpressionValue(System.Math.Max(Convert.ToReal(arguments[0]), Convert.ToReal(arguments[1])));
        }
        public override PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier ID {
            get {
                return PritaNor.Blaise.Meta.Runtime.StandardFunctions.FunctionIdentifier.MaxReal;
            }
        }
    }
}
