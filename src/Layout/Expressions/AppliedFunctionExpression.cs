/*
 * Represents one operator or named function applied to an ordered list of argument expressions,
 * and gives it four jobs: runtime evaluation in TryEval, static type checking in IsValid, text
 * rendering with precedence-based brackets in AddString, and XML round-tripping. TryEval and
 * IsValid both switch on FunctionName for the built-in operators. For any other name they fall
 * back to a function looked up in the supplied context. Failures come back as a false return plus
 * a message, and TryEval also turns any exception into that form. The remaining overrides walk the
 * argument tree to find, count, list or rename variable and function references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Shared;
namespace PritaNor.Blaise.Layout.Expressions
{
	public class AppliedFunctionExpression : Expression
	{
		/// <summary>
		/// Lists the same 26 names that TryEval handles in its own cases; any other name reaches
		/// the context lookup. Entries are upper case, which is the form the constructors turn
		/// names into.
		/// </summary>
		public static readonly string[] FunctionNames = {"=", "<>", "<", "<=", ">", ">=", "+", "-", "*", "AND", "DIV", "/", "ENDSWITH", "IN", "LEN", "LOWERCASE", "MOD", "NOT", "OR", "POSITION", "SUBSTRING", "STARTSWITH", "TOSTRING", "UPPERCASE", "TOREAL", "TOINTEGER"};
		/// <summary>
		/// Precedence levels used by GetPrecedence and AddString. A lower number binds tighter:
		/// multiplication (2), addition (3), relations (4), NOT (5), AND (6), OR (7). Zero marks a
		/// name that is not an operator.
		/// </summary>
		private const int multiplicationOperatorPrecedence = 2;

		private const int additionOperatorPrecedence = 3;

		private const int boolRelPrecedence = 4;

		private const int notOperatorRelPrecedence = 5;

		private const int andOperatorRelPrecedence = 6;

		private const int orOperatorRelPrecedence = 7;

		/// <summary>
		/// Shorthand for a signature whose arguments all share the return type, so NOT becomes
		/// bool(bool) and DIV becomes int(int, int).
		/// </summary>
		private static FunctionInfo CreateInfo(Type type, int argCount)
		{
			return CreateInfo(type, argCount, type);
		}

		/// <summary>
		/// Builds a single-signature FunctionInfo with argCount arguments of argType, each added
		/// with the flag set to false; an argCount of zero gives an empty argument list.
		/// </summary>
		private static FunctionInfo CreateInfo(Type returnType, int argCount, Type argType)
		{
			FunctionInfo result = new FunctionInfo(returnType);
			for (int i = 1; i <= argCount; i++) {
				result.Signature.GetArgumentTypes().Add(new ArgumentTypeInfo(argType, false));
			}

			return result;
		}

		/// <summary>
		/// Describes built-in functions by return and argument types, e.g. POSITION as int(string,
		/// string, int) and SUBSTRING as string(string, int, int). Only the names listed in this
		/// switch are covered. Operators such as '+' or '=', as well as IN, TOSTRING, TOREAL and
		/// TOINTEGER, give null. The match is case-sensitive, so a lower-case name also gives null.
		/// </summary>
		public static IFunctionInfo GetFunctionInfo(string name)
		{
			FunctionInfo result = null;
			switch (name) {
				case "AND":
				case "OR":
					result = CreateInfo(typeof(bool), 2);
					break;
				case "NOT":
					result = CreateInfo(typeof(bool), 1);
					break;
				case "DIV":
				case "MOD":
					result = CreateInfo(typeof(int), 2);
					break;
				case "LEN":
					result = CreateInfo(typeof(int), 1, typeof(string));
					break;
				case "POSITION":
					result = CreateInfo(typeof(int), 2, typeof(string));
					// POSITION's third, start argument is the only one added with the flag true;
					// TryEval accepts POSITION with either two or three arguments.
					result.Signature.GetArgumentTypes().Add(new ArgumentTypeInfo(typeof(int), true));
					break;
				case "SUBSTRING":
					// The first argument comes from CreateInfo as a string; the two ints added
					// next are the 1-based start and the length that TryEval uses.
					result = CreateInfo(typeof(string), 1);
					result.Signature.GetArgumentTypes().Add(new ArgumentTypeInfo(typeof(int), false));
					result.Signature.GetArgumentTypes().Add(new ArgumentTypeInfo(typeof(int), false));
					break;
				case "LOWERCASE":
				case "UPPERCASE":
					result = CreateInfo(typeof(string), 1);
					break;
				case "ENDSWITH":
				case "STARTSWITH":
					result = CreateInfo(typeof(bool), 2, typeof(string));
					break;
			}

			return result;
		}

		public AppliedFunctionExpression()
			: this(string.Empty)
		{
		}

		/// <summary>
		/// A null or empty name is kept as it is. Any other name is upper-cased with the current
		/// culture so it matches the upper-case case labels in TryEval, IsValid and GetPrecedence.
		/// Arguments always starts as an empty collection.
		/// </summary>
		public AppliedFunctionExpression(string name)
		{
			this.FunctionName = string.IsNullOrEmpty(name) ? name : name.ToUpper();
			this.Arguments = new ExpressionCollection();
		}

		public AppliedFunctionExpression(string name, ExpressionCollection args)
			: this(name)
		{
			// A null collection leaves the empty one from the chained constructor in place, so
			// Arguments is not null after this constructor.
			if (args != null) {
				this.Arguments = args;
			}
		}

		/// <summary>
		/// Used for unary operators such as NOT; the two-argument form below chains through it, so
		/// arguments keep their left-to-right order.
		/// </summary>
		public AppliedFunctionExpression(string name, Expression arg1)
			: this(name)
		{
			this.Arguments.Add(arg1);
		}

		public AppliedFunctionExpression(string name, Expression arg1, Expression arg2)
			: this(name, arg1)
		{
			this.Arguments.Add(arg2);
		}

		/// <summary>
		/// Written as an XML attribute. Values assigned through this setter are not upper-cased,
		/// unlike names passed to the constructors; this includes values set by deserialization and
		/// by RenameFunctionDeclaration.
		/// </summary>
		[XmlAttribute]
		public string FunctionName { get; set; }

		/// <summary>
		/// These attributes tell XmlSerializer which concrete expression types it may write and
		/// read as elements of Arguments; ToXml and FromXml rely on them to round-trip nested
		/// arguments.
		/// </summary>
		[XmlArrayItem(typeof(BooleanConstantExpression))]
		[XmlArrayItem(typeof(AtomicNameExpression))]
		[XmlArrayItem(typeof(ComposedNameExpression))]
		[XmlArrayItem(typeof(IndexedNameExpression))]
		[XmlArrayItem(typeof(MethodCallExpression))]
		[XmlArrayItem(typeof(AppliedFunctionExpression))]
		[XmlArrayItem(typeof(IntegerConstantExpression))]
		[XmlArrayItem(typeof(SerializedValue))]
		public ExpressionCollection Arguments { get; set; }

		/// <summary>
		/// Throwing counterpart of HasCorrectArgumentCount: an ArgumentException carries the same
		/// text that method would put in its message.
		/// </summary>
		private void CheckArgumentCount(int argCount)
		{
			if (this.Arguments.Count != argCount) {
				throw new ArgumentException(GetArgCountMessage(argCount));
			}
		}

		/// <summary>
		/// Collects the distinct argument counts over every signature of funInfo, in the order met.
		/// One count gives the plain form, e.g. 'F: 2 arguments expected'. Several counts give the
		/// listed form, so counts 1 and 3 give 'F: 1, or 3 arguments expected'.
		/// </summary>
		private string GetArgCountMessage(IFunctionInfo funInfo)
		{
			List<int> counts = new List<int>();
			foreach (ISignature signature in funInfo) {
				int argCount = signature.ArgumentTypes.Count;
				if (!counts.Contains(argCount)) {
					counts.Add(argCount);
				}
			}

			if (counts.Count == 1) {
				return GetArgCountMessage(counts[0]);
			}

			return GetArgCountMessage(counts);
		}

		private string GetArgCountMessage(int count)
		{
			return string.Format("{0}: {1} arguments expected", this.FunctionName, count);
		}

		/// <summary>
		/// Joins every count but the last with ', ' and puts 'or ' before the last one, so counts
		/// 1, 2 and 3 give '1, 2, or 3'.
		/// </summary>
		private string GetArgCountMessage(IList<int> counts)
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < (counts.Count - 1); i++) {
				builder.Append(counts[i]);
				builder.Append(", ");
			}

			builder.Append("or ");
			builder.Append(counts[counts.Count - 1]);

			return string.Format("{0}: {1} arguments expected", this.FunctionName, builder.ToString());
		}

		/// <summary>
		/// Non-throwing count check used by most TryEval cases and by IsValid; on success message
		/// is null, not empty.
		/// </summary>
		private bool HasCorrectArgumentCount(int argCount, out string message)
		{
			if (this.Arguments.Count != argCount) {
				message = GetArgCountMessage(argCount);
				return false;
			}

			message = null;
			return true;
		}

		/// <summary>
		/// Evaluates the node against context. Each built-in case checks the argument count and
		/// evaluates arguments left to right, stopping at the first that fails; that argument's
		/// text is left in message. Because of the &amp;&amp; chains, later arguments are not
		/// evaluated after a failure. Casts that do not fit the evaluated values, division by zero
		/// in MOD and DIV, and parse errors all throw, and the catch at the end turns them into a
		/// false return carrying the exception's message.
		/// </summary>
		public override bool TryEval(IContext context, PropertyEvaluator propertyEvaluator, out object result, out string message)
		{
			bool argsResult;
			object arg;
			object arg2 = null;
			object arg3 = null;
			result = null;
			message = null;

			try {
				string functionName = this.FunctionName;
				switch (functionName) {
					case "+":
						if (!HasCorrectArgumentCount(2, out message)) return false;
						argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
						argsResult = argsResult && this.Arguments[1].TryEval(context, propertyEvaluator, out arg2, out message);
						if (!argsResult) {
							return false;
						}

						// The first argument decides. A string concatenates, casting the second to
						// string: a null second adds nothing, and a non-string throws and is
						// caught. Two ints give an int. A decimal on either side gives a decimal,
						// e.g. 2 + 1.5 gives 3.5. Anything else, such as a null first argument
						// with an int second, ends in the 'Unexpected arguments' message.
						if (arg is string) {
							result = (string)arg + (string)arg2;
							return true;
						} else if (arg is int && arg2 is int) {
							result = (int)arg + (int)arg2;
							return true;
						} else if (arg is decimal || arg2 is decimal) {
							result = (Convert.ToDecimal(arg) + Convert.ToDecimal(arg2));
							return true;
						}

						message = string.Format("{0}: Unexpected arguments", this.FunctionName);
						return false;
					case "-":
						if (!HasCorrectArgumentCount(2, out message)) return false;
						argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
						argsResult = argsResult && this.Arguments[1].TryEval(context, propertyEvaluator, out arg2, out message);
						if (!argsResult) {
							return false;
						}

						// Two ints stay int. Any other pair is converted with Convert.ToDecimal,
						// which turns null into 0 and parses strings with the current culture, so
						// 5 - 2.5 gives 2.5.
						if (arg is int && arg2 is int) {
							result = (int)arg - (int)arg2;
							return true;
						}

						result = Convert.ToDecimal(arg) - Convert.ToDecimal(arg2);
						return true;
					case "MOD":
						if (!HasCorrectArgumentCount(2, out message)) return false;
						argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
						argsResult = argsResult && this.Arguments[1].TryEval(context, propertyEvaluator, out arg2, out message);
						if (!argsResult) {
							return false;
						}

						// Both values are unboxed as int, so a decimal argument throws
						// InvalidCastException, and a zero divisor throws DivideByZeroException;
						// both are caught below. The remainder takes the sign of the dividend, so
						// -7 MOD 3 gives -1.
						result = (int)arg % (int)arg2;
						return true;
					case "*":
						if (!HasCorrectArgumentCount(2, out message)) return false;
						argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
						argsResult = argsResult && this.Arguments[1].TryEval(context, propertyEvaluator, out arg2, out message);
						if (!argsResult) {
							return false;
						}

						if (arg is int && arg2 is int) {
							result = (int)arg * (int)arg2;
							return true;
						}

						result = Convert.ToDecimal(arg) * Convert.ToDecimal(arg2);
						return true;
					case "DIV":
						if (!HasCorrectArgumentCount(2, out message)) return false;
						argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
						argsResult = argsResult && this.Arguments[1].TryEval(context, propertyEvaluator, out arg2, out message);
						if (!argsResult) {
							return false;
						}

						// Integer division truncating toward zero: 7 DIV 2 gives 3 and -7 DIV 2
						// gives -3. A zero divisor throws and is caught, whereas '/' yields 0.
						result = (int)arg / (int)arg2;
						return true;
					case "/":
						if (!HasCorrectArgumentCount(2, out message)) return false;
						argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
						argsResult = argsResult && this.Arguments[1].TryEval(context, propertyEvaluator, out arg2, out message);
						if (!argsResult) {
							return false;
						}

						// Two ints divide as integers, so 7 / 2 gives 3, and a zero divisor gives
						// 0 instead of an error. Otherwise both sides go through
						// Convert.ToDecimal, so 7 / 2.0 gives 3.5, and a zero divisor gives 0.0.
						if (arg is int && arg2 is int) {
							int intResult = (int)arg2;
							if (intResult != 0) {
								result = (int)arg / intResult;
							} else {
								result = 0;
							}

							return true;
						}

						decimal decResult = Convert.ToDecimal(arg2);
						if (decResult != 0.0M) {
							result = Convert.ToDecimal(arg) / decResult;
						} else {
							result = 0.0M;
						}

						return true;
					// Takes any number of operands here, though IsValid demands two. Operands are
					// evaluated in order until one is false; that returns true with result false,
					// even if an earlier operand failed to evaluate. With no false operand the
					// result is true, and the return is false if any operand failed. No operands
					// give true. A non-bool value throws on the cast and is caught.
					case "AND":
						argsResult = true;
						bool boolResult = true;
						foreach (Expression arg1 in this.Arguments) {
							if (arg1.TryEval(context, propertyEvaluator, out arg, out message)) {
								boolResult = boolResult && (bool)arg;
								if (boolResult) {
									continue;
								}

								result = boolResult;
								return true;
							} else {
								argsResult = false;
							}
						}

						result = boolResult;
						return argsResult;
					// Mirror of AND. The first operand that evaluates to true returns true with
					// result true at once, skipping the rest. Otherwise result is false, and the
					// return reports whether every operand evaluated. No operands give false.
					case "OR":
						argsResult = true;
						boolResult = false;
						foreach (Expression arg1 in this.Arguments) {
							if (arg1.TryEval(context, propertyEvaluator, out arg, out message)) {
								boolResult = (bool)arg;
								if (!boolResult) {
									continue;
								}

								result = boolResult;
								return true;
							} else {
								argsResult = false;
							}
						}

						result = boolResult;
						return argsResult;
					case "NOT":
						if (this.Arguments.Count == 1) {
							if (!this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message)) {
								return false;
							}
							result = !((bool)arg);
							return true;
						}
						message = GetArgCountMessage(1);
						return false;
					// The four relations compare both values as decimals, so int and decimal mix
					// freely and null counts as 0. A string must parse as a number under the
					// current culture; otherwise the FormatException is caught below.
					case ">":
						if (this.Arguments.Count == 2) {
							argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
							argsResult = argsResult && this.Arguments[1].TryEval(context, propertyEvaluator, out arg2, out message);
							if (!argsResult) {
								return false;
							}

							result = Convert.ToDecimal(arg) > Convert.ToDecimal(arg2);
							return true;
						}
						message = GetArgCountMessage(2);
						return false;
					case ">=":
						if (this.Arguments.Count == 2) {
							argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
							argsResult = argsResult && this.Arguments[1].TryEval(context, propertyEvaluator, out arg2, out message);
							if (!argsResult) {
								return false;
							}

							result = (Convert.ToDecimal(arg) >= Convert.ToDecimal(arg2));
							return true;
						}
						message = GetArgCountMessage(2);
						return false;
					case "<=":
						if (this.Arguments.Count == 2) {
							argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
							argsResult = argsResult && this.Arguments[1].TryEval(context, propertyEvaluator, out arg2, out message);
							if (!argsResult) {
								return false;
							}

							result = (Convert.ToDecimal(arg) <= Convert.ToDecimal(arg2));
							return true;
						}
						message = GetArgCountMessage(2);
						return false;
					case "<":
						if (this.Arguments.Count == 2) {
							argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
							argsResult = argsResult && this.Arguments[1].TryEval(context, propertyEvaluator, out arg2, out message);
							if (!argsResult) {
								return false;
							}

							result = (Convert.ToDecimal(arg) < Convert.ToDecimal(arg2));
							return true;
						}
						message = GetArgCountMessage(2);
						return false;
					// The second argument is evaluated once to get the collection. The first is
					// then evaluated again for each item through TryIsEqual, which compares by the
					// item's runtime type, until a match is found or a comparison fails. A value
					// that is not IEnumerable gives false with a true return, and null items count
					// as non-matches. A string is IEnumerable, so its items are chars, which
					// TryIsEqual reports as a type it cannot handle.
					case "IN":
						if (this.Arguments.Count == 2) {
							bool itemResult = false;
							argsResult = this.Arguments[1].TryEval(context, propertyEvaluator, out arg, out message);
							if (!argsResult) {
								return false;
							}

							if (arg is IEnumerable) {
								foreach (var item in (arg as IEnumerable)) {
									if (!itemResult & argsResult) {
										argsResult = TryIsEqual(context, propertyEvaluator, item, this.Arguments[0], out itemResult, out message);
									}
								}
							}

							result = itemResult;
							return argsResult;
						}
						message = GetArgCountMessage(2);
						return false;
					// The left value is evaluated first, and its runtime type chooses how
					// TryIsEqual compares the right side; '<>' below just negates that answer. A
					// null left value gives false without evaluating the right side, so null =
					// null is false and null <> x is true.
					case "=":
						if (this.Arguments.Count == 2) {
							if (!this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message)) {
								return false;
							}
							if (TryIsEqual(context, propertyEvaluator, arg, this.Arguments[1], out argsResult, out message)) {
								result = argsResult;
								return true;
							}

							return false;
						}
						message = GetArgCountMessage(2);
						return false;
					case "<>":
						if (this.Arguments.Count == 2) {
							if (!this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message)) {
								return false;
							}
							if (TryIsEqual(context, propertyEvaluator, arg, this.Arguments[1], out argsResult, out message)) {
								result = !argsResult;
								return true;
							}

							return false;
						}
						message = GetArgCountMessage(2);
						return false;
					case "LEN":
						if (!HasCorrectArgumentCount(1, out message)) return false;
						argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
						if (!argsResult) {
							return false;
						}

						// A non-string value throws on the cast and is caught; null gives length
						// 0.
						if ((string)arg != null) {
							result = ((string)arg).Length;
						} else {
							result = 0;
						}
						return true;
					case "TOSTRING":
						if (!HasCorrectArgumentCount(1, out message)) return false;
						argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
						if (!argsResult) {
							return false;
						}

						// Uses the value's own ToString, so decimals follow the current culture's
						// format; null gives the empty string.
						if (arg != null) {
							result = arg.ToString();
						} else {
							result = string.Empty;
						}
						return true;
					// Finds the first argument inside the second and returns its 1-based position,
					// or 0. An optional third argument gives a 1-based start. Example:
					// POSITION('lo', 'hello') finds index 3 and gives 4; with start 5 the search
					// begins at index 4 and gives 0.
					case "POSITION":
						if (this.Arguments.Count < 2 || this.Arguments.Count > 3) {
							message = string.Format("{0}-function can not handle {1} arguments", this.FunctionName, this.Arguments.Count);
							return false;
						}

						argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
						argsResult = argsResult && this.Arguments[1].TryEval(context, propertyEvaluator, out arg2, out message);
						int nr = 0;
						if (this.Arguments.Count == 3) {
							arg3 = null;
							argsResult = argsResult && this.Arguments[2].TryEval(context, propertyEvaluator, out arg3, out message);
							if (argsResult) {
								// Converts the 1-based start to the 0-based index that IndexOf
								// expects; without a third argument the search starts at 0.
								nr = (int)arg3 - 1;
							}
						}
						if (!argsResult) {
							return false;
						}

						string sub = (string)arg;
						string s = (string)arg2;
						// An empty or null text to search, or a start outside it, gives 0 rather
						// than an error. IndexOf returns -1 when nothing is found, and the +1
						// turns that into 0. An empty search text matches at the start, giving the
						// start position itself, while a null search text throws and is caught.
						if (!string.IsNullOrEmpty(s) && nr >= 0 && nr < s.Length) {
							result = (s.IndexOf(sub, nr, StringComparison.Ordinal) + 1);
						} else {
							result = 0;
						}
						return true;
					case "SUBSTRING":
						if (!HasCorrectArgumentCount(3, out message)) return false;
						argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
						argsResult = argsResult && this.Arguments[1].TryEval(context, propertyEvaluator, out arg2, out message);
						argsResult = argsResult && this.Arguments[2].TryEval(context, propertyEvaluator, out arg3, out message);
						if (!argsResult) {
							return false;
						}

						// Arguments are the text, a 1-based start and a length. A start below 1 is
						// clamped to the first character, and a length reaching past the end is
						// cut back. ('hello', 2, 3) gives 'ell'. ('hello', 4, 10) trims the length
						// to 2 and gives 'lo'. ('hello', 7, 1) starts past the end and gives the
						// empty string, as does a null or empty text. A negative length with a
						// start inside the text makes Substring throw, which is caught.
						string source = (string)arg;
						int start = (int)arg2 - 1;
						int count = (int)arg3;
						result = string.Empty;
						if (!string.IsNullOrEmpty(source)) {
							start = Math.Max(start, 0);
							if (start + count > source.Length) {
								count = source.Length - start;
							}

							if (start < source.Length) {
								result = source.Substring(start, count);
							}
						}
						return true;
					case "LOWERCASE":
						if (!HasCorrectArgumentCount(1, out message)) return false;
						if (!this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message)) {
							return false;
						}
						// Case mapping uses the current culture; null gives the empty string.
						if ((string)arg != null) {
							result = ((string)arg).ToLower();
						} else {
							result = string.Empty;
						}
						return true;
					case "UPPERCASE":
						if (!HasCorrectArgumentCount(1, out message)) return false;
						if (!this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message)) {
							return false;
						}
						if ((string)arg != null) {
							result = ((string)arg).ToUpper();
						} else {
							result = string.Empty;
						}
						return true;
					case "ENDSWITH":
						if (!HasCorrectArgumentCount(2, out message)) return false;
						argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
						argsResult = argsResult && this.Arguments[1].TryEval(context, propertyEvaluator, out arg2, out message);
						if (!argsResult) {
							return false;
						}

						// Tests whether the first argument ends with the second, comparing
						// ordinally and ignoring case; a null on either side gives false.
						string s1 = (string)arg;
						string s2 = (string)arg2;
						if (s1 != null && s2 != null) {
							result = s1.EndsWith(s2, StringComparison.OrdinalIgnoreCase);
						} else {
							result = false;
						}
						return true;
					case "STARTSWITH":
						if (!HasCorrectArgumentCount(2, out message)) return false;
						argsResult = this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message);
						argsResult = argsResult && this.Arguments[1].TryEval(context, propertyEvaluator, out arg2, out message);
						if (!argsResult) {
							return false;
						}

						// Same rules as ENDSWITH, testing for a prefix instead of a suffix.
						s1 = (string)arg;
						s2 = (string)arg2;
						if (s1 != null && s2 != null) {
							result = s1.StartsWith(s2, StringComparison.OrdinalIgnoreCase);
						} else {
							result = false;
						}
						return true;
					case "TOREAL":
						if (!HasCorrectArgumentCount(1, out message)) return false;
						if (!this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message)) {
							return false;
						}
						// A string is parsed with NumberStyles.Any in the invariant culture, so
						// '1,234.5' gives 1234.5; a parse failure returns false without setting a
						// message here. An int is widened to decimal. Any other value, including a
						// decimal, ends in the 'Unexpected argument' message.
						if (arg is string) {
							decimal dec;
							if (decimal.TryParse((string)arg, NumberStyles.Any, CultureInfo.InvariantCulture, out dec)) {
								result = dec;
								return true;
							}
							return false;
						} else if (arg is int) {
							result = Convert.ToDecimal(arg);
							return true;
						}
						message = string.Format("{0}: Unexpected argument", this.FunctionName);
						return false;
					case "TOINTEGER":
						if (!HasCorrectArgumentCount(1, out message)) return false;
						if (!this.Arguments[0].TryEval(context, propertyEvaluator, out arg, out message)) {
							return false;
						}
						// A string is parsed with int.TryParse, which uses the current culture and
						// allows no decimal point, so '3.0' fails with 'not an int'. A decimal is
						// rounded by Convert.ToInt32 to the nearest integer, with halves going to
						// the even one (2.5 gives 2, 3.5 gives 4). A decimal outside the int range
						// throws and is caught. An int argument ends in the 'Unexpected argument'
						// message.
						if (arg is string) {
							int intResult;
							if (int.TryParse((string)arg, out intResult)) {
								result = intResult;
								return true;
							}
							message = "not an int";
							return false;
						} else if (arg is decimal) {
							result = Convert.ToInt32(arg);
							return true;
						}
						message = string.Format("{0}: Unexpected argument", this.FunctionName);
						return false;
					// Any other name is looked up in the context, and its signature is chosen by
					// argument count. A count with no signature yields a message listing the
					// counts that do exist. An unknown name returns false with 'Unsupported
					// Function'.
					default:
						FunctionBase function;
						if (context.GetFunction(this.FunctionName, out function)) {
							ISignature signature = function.GetSignature(this.Arguments.Count);
							if (signature == null) {
								message = GetArgCountMessage(function);
								return false;
							}

							argsResult = true;
							List<object> args = new List<object>();
							for (int i = 0; argsResult && (i < this.Arguments.Count); i++) {
								object argVal = null;
								// A bare name whose parameter has a declared type is evaluated
								// with that type passed in, so the name can be resolved against
								// the expected type; other expressions are evaluated without a
								// hint.
								if ((this.Arguments[i] is AtomicNameExpression) && (signature.ArgumentTypes[i].ArgumentType != null)) {
									argsResult = (this.Arguments[i] as AtomicNameExpression).TryEval(context, propertyEvaluator, out argVal, out message, signature.ArgumentTypes[i].ArgumentType);
								} else {
									argsResult = this.Arguments[i].TryEval(context, propertyEvaluator, out argVal, out message);
								}

								if (argsResult) {
									// An int value for a decimal parameter is widened here so the
									// function receives the declared type; other values pass
									// through unchanged.
									if (signature.ArgumentTypes[i].ArgumentType == typeof(decimal) && argVal is int) {
										args.Add(Convert.ToDecimal((int)argVal));
									} else {
										args.Add(argVal);
									}
								}
							}
							if (!argsResult) {
								return false;
							}

							// Only reached when every argument evaluated; the values are passed in
							// parameter order.
							return function.TryEval(args, out result, out message);
						} else {
							message = "Unsupported Function " + this.FunctionName;
						}

						return false;
				}
			} catch (Exception ex) {
				message = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// Maps an operator name to its precedence level. The match is case-sensitive.
		/// Function-style names such as LEN, and unknown names, give 0, which AddString prints in
		/// call form.
		/// </summary>
		public static int GetPrecedence(string functionName)
		{
			switch (functionName) {
				case "+":
				case "-":
					return additionOperatorPrecedence;
				case "DIV":
				case "*":
				case "MOD":
				case "/":
					return multiplicationOperatorPrecedence;
				case "AND":
					return andOperatorRelPrecedence;
				case "OR":
					return orOperatorRelPrecedence;
				case "=":
				case "<>":
				case ">":
				case ">=":
				case "<":
				case "<=":
				case "IN":
					return boolRelPrecedence;
				case "NOT":
					return notOperatorRelPrecedence;
				default:
					return 0;
			}
		}

		internal int Precedence
		{
			get
			{
				return GetPrecedence(this.FunctionName);
			}
		}

		/// <summary>
		/// Compares an already evaluated value with the value of expression, choosing the
		/// comparison by the first value's runtime type. The return says whether the comparison
		/// could be made, and result carries the answer. A null first value returns true with
		/// result false, without evaluating expression.
		/// </summary>
		internal static bool TryIsEqual(IContext context, PropertyEvaluator propertyEvaluator,
									object expectedValue, Expression expression, out bool result, out string message)
		{
			result = false;
			message = null;

			if (expectedValue == null) {
				return true;
			}

			object expectedExpressionValue;
			Type valueType = expectedValue.GetType();
			// Enums compare with Object.Equals, so the right side must evaluate to the same enum
			// type and value; a plain int with the same underlying value is not equal.
			if (valueType.IsEnum) {
				if (expression is AtomicNameExpression) {
					// special case for enums, for some reason applied to the rhs of IS (for example "{enum.child} = Enumeration1::item2")
					bool intResult = (expression as AtomicNameExpression).TryEval(context, propertyEvaluator, out expectedExpressionValue, out message, valueType);
					if (!intResult) {
						return false;
					}
				} else if (!expression.TryEval(context, propertyEvaluator, out expectedExpressionValue, out message)) {
					return false;
				}

				result = Object.Equals(expectedValue, expectedExpressionValue);
				return true;
			} else if (IsNumberType(valueType)) {
				if (!expression.TryEval(context, propertyEvaluator, out expectedExpressionValue, out message)) {
					return false;
				}

				result = Convert.ToDecimal(expectedValue) == Convert.ToDecimal(expectedExpressionValue);
				return true;
			} else if (valueType == typeof(string)) {
				if (!expression.TryEval(context, propertyEvaluator, out expectedExpressionValue, out message)) {
					return false;
				}
				if (!(expectedExpressionValue is string)) {
					return false;
				}

				result = StringComparer.OrdinalIgnoreCase.Equals((string)expectedValue, (string)expectedExpressionValue);
				return true;
			} else if (valueType == typeof(bool)) {
				if (!expression.TryEval(context, propertyEvaluator, out expectedExpressionValue, out message)) {
					return false;
				}

				if (!(expectedExpressionValue is bool)) {
					return false;
				}

				result = (bool)expectedValue == (bool)expectedExpressionValue;
				return true;
			}

			// Any other type, such as DateTime or char, cannot be compared.
			message = "IsEqual can not handle argument of type " + valueType.ToString();
			return false;
		}

		/// <summary>
		/// Checks statically what TryEval computes at runtime, returning the result type in type.
		/// Some rules are stricter than TryEval's: AND and OR need exactly two bool arguments, and
		/// MOD and DIV need exactly int arguments, with no int-to-decimal widening. Any other name
		/// is checked against the context's declared signatures.
		/// </summary>
		public override bool IsValid(ITypeContext context, PropertyEvaluator propertyEvaluator, out Type type, out string message, MethodValidator methodValidator)
		{
			Type argType;
			type = null;
			bool result = false;
			message = string.Empty;
			Type foundItemType;
			string functionName = this.FunctionName;
			switch (functionName) {
				// The left operand's type decides. A string needs a string on the right. An int
				// needs any number on the right and takes its type, so int + decimal gives
				// decimal. A decimal needs any number on the right and keeps decimal.
				case "+":
					if (this.Arguments.Count == 2) {
						result = this.Arguments[0].IsValid(context, propertyEvaluator, out type, out message, methodValidator);
						if (result) {
							if (type == typeof(string)) {
								result = HasType(context, propertyEvaluator, this.Arguments[1], type, out message, methodValidator);
							} else if (type == typeof(int)) {
								result = HasNumberType(context, propertyEvaluator, this.Arguments[1], out type, out message, methodValidator);
							} else if (type == typeof(decimal)) {
								result = HasNumberType(context, propertyEvaluator, this.Arguments[1], out argType, out message, methodValidator);
							} else {
								message = string.Format("Unexpected argument type {0} (Expected string or int)", GetTypeName(type));
							}
						}
					} else {
						message = GetArgCountMessage(2);
						result = false;
					}

					break;
				case "-":
				case "*":
				case "/":
					// Both operands must be numbers; the result type is decimal if either is
					// decimal, else int.
					result = CheckNumberArguments(context, propertyEvaluator, 2, out type, out message, methodValidator);
					break;
				case "MOD":
				case "DIV":
					result = CheckArguments(context, propertyEvaluator, 2, typeof(int), out message, methodValidator);
					if (!result) {
						return result;
					}

					type = typeof(int);
					break;
				case "AND":
				case "OR":
					result = CheckArguments(context, propertyEvaluator, 2, typeof(bool), out message, methodValidator);
					if (!result) {
						return result;
					}

					type = typeof(bool);
					break;
				case "NOT":
					result = CheckArguments(context, propertyEvaluator, 1, typeof(bool), out message, methodValidator);
					if (!result) {
						return result;
					}

					type = typeof(bool);
					break;
				case ">":
				case ">=":
				case "<=":
				case "<":
					Type foundNumberType;
					// The operands' numeric type is only checked and then discarded; the result is
					// bool.
					result = CheckNumberArguments(context, propertyEvaluator, 2, out foundNumberType, out message, methodValidator);
					if (!result) {
						return result;
					}

					type = typeof(bool);
					break;
				case "IN":
					if (this.Arguments.Count == 2) {
						type = null;
						// The item type of the collection argument is found first; the left
						// operand must then have that type, with int accepted where decimal is
						// expected.
						result = IndexedNameExpression.GetItemType(context, propertyEvaluator, this.Arguments[1], out foundItemType, out message, methodValidator);
						if (!result) {
							return result;
						}

						result = HasType(context, propertyEvaluator, this.Arguments[0], foundItemType, out message, methodValidator);
						if (!result) {
							return result;
						}

						type = typeof(bool);
					} else {
						message = GetArgCountMessage(2);
						result = false;
					}

					break;
				case "=":
				case "<>":
					if (this.Arguments.Count == 2) {
						Type foundType;
						// The right operand must match the left operand's type, with int accepted
						// where the left is decimal.
						result = this.Arguments[0].IsValid(context, propertyEvaluator, out foundType, out message, methodValidator);
						if (!result) {
							return result;
						}

						result = HasType(context, propertyEvaluator, this.Arguments[1], foundType, out message, methodValidator);
						if (!result) {
							return result;
						}

						type = typeof(bool);
					} else {
						message = GetArgCountMessage(2);
						result = false;
					}

					break;
				case "LEN":
					result = CheckArguments(context, propertyEvaluator, 1, typeof(string), out message, methodValidator);
					if (!result) {
						return result;
					}

					type = typeof(int);
					break;
				case "TOSTRING":
					// A null expected type lets the single argument have any type.
					result = CheckArguments(context, propertyEvaluator, 1, null, out message, methodValidator);
					if (!result) {
						return result;
					}

					type = typeof(string);
					break;
				case "POSITION":
					// Accepts two or three arguments; on a wrong count the message comes from the
					// two-argument check, so it names the two-argument form.
					result = (this.Arguments != null) && ((this.Arguments.Count >= 2) && !(this.Arguments.Count > 3));
					if (!result) {
						HasCorrectArgumentCount(2, out message);
						return result;
					}

					// The first two arguments must be strings, and an optional third must be an
					// int.
					for (int i = 0; result && (i < 2); i++) {
						result = CheckArgument(context, propertyEvaluator, i, typeof(string), out message, methodValidator);
					}

					if (result && this.Arguments.Count == 3) {
						result = CheckArgument(context, propertyEvaluator, 2, typeof(int), out message, methodValidator);
					}

					if (!result) {
						return result;
					}

					type = typeof(int);
					break;
				case "SUBSTRING":
					result = (this.Arguments != null) && (HasCorrectArgumentCount(3, out message));
					if (!result) {
						return result;
					}

					// The text must be a string, and the start and length must be ints.
					result = CheckArgument(context, propertyEvaluator, 0, typeof(string), out message, methodValidator);
					for (int i = 1; result && (i < 3); i++) {
						result = CheckArgument(context, propertyEvaluator, i, typeof(int), out message, methodValidator);
					}

					if (!result) {
						return result;
					}

					type = typeof(string);
					break;
				case "LOWERCASE":
				case "UPPERCASE":
					result = CheckArguments(context, propertyEvaluator, 1, typeof(string), out message, methodValidator);
					if (!result) {
						return result;
					}

					type = typeof(string);
					break;
				case "ENDSWITH":
				case "STARTSWITH":
					result = CheckArguments(context, propertyEvaluator, 2, typeof(string), out message, methodValidator);
					if (!result) {
						return result;
					}

					type = typeof(bool);
					break;
				case "TOREAL":
					if (this.Arguments.Count == 1) {
						result = this.Arguments[0].IsValid(context, propertyEvaluator, out type, out message, methodValidator);
						if (result) {
							if (type != typeof(string) && type != typeof(int)) {
								message = string.Format("Unexpected argument type {0} (Expected string or int)", GetTypeName(type));
							}
						}
					} else {
						message = GetArgCountMessage(1);
						result = false;
					}

					if (!result) {
						return result;
					}

					type = typeof(decimal);
					break;
				case "TOINTEGER":
					if (this.Arguments.Count == 1) {
						result = this.Arguments[0].IsValid(context, propertyEvaluator, out type, out message, methodValidator);
						if (result) {
							if (type != typeof(string) && type != typeof(decimal)) {
								message = string.Format("Unexpected argument type {0} (Expected string or decimal)", GetTypeName(type));
							}
						}
					} else {
						message = GetArgCountMessage(1);
						result = false;
					}

					if (!result) {
						return result;
					}
					
					type = typeof(int);
					break;
				default:
					IFunctionInfo function;
					// Picks the declared signature matching the argument count. Each argument is
					// checked against its parameter type through HasType, and the signature's
					// return type becomes the node's type. An unknown name leaves result false.
					if (context.GetFunctionSignature(this.FunctionName, out function)) {
						ISignature signature = (this.Arguments != null) ? function.GetSignature(this.Arguments.Count) : null;
						if (signature == null) {
							message = GetArgCountMessage(function);
							return false;
						}

						result = true;
						for (int i = 0; i < this.Arguments.Count; i++) {
							result = result && CheckArgument(context, propertyEvaluator, i, signature.ArgumentTypes[i].ArgumentType, out message, methodValidator);
						}
						if (!result) {
							return result;
						}

						type = signature.ReturnType;
					} else {
						message = "Unexpected function " + this.FunctionName;
					}

					break;
			}

			return result;
		}

		/// <summary>
		/// Serializes the node and its arguments to a single-line string with no XML declaration
		/// and no indentation. The empty prefix mapping keeps XmlSerializer from writing its
		/// default xsi and xsd namespace attributes.
		/// </summary>
		public string ToXml()
		{
			XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
			namespaces.Add("", "");
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UnicodeEncoding(false, false);
			settings.Indent = false;
			settings.OmitXmlDeclaration = true;
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(AppliedFunctionExpression));
			using (StringWriter stringWriter = new StringWriter()) {
				using (XmlWriter writer = XmlWriter.Create(stringWriter, settings)) {
					xmlSerializer.Serialize(writer, this, namespaces);
				}

				return stringWriter.ToString();
			}
		}

		/// <summary>
		/// Parses a string in the form ToXml writes. Deserialization failures are rethrown as a
		/// plain Exception whose message uses the inner exception's text when there is one, since
		/// XmlSerializer puts the parser's detail there.
		/// </summary>
		public static AppliedFunctionExpression FromXml(string xml)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(AppliedFunctionExpression));
			using (StringReader stringReader = new StringReader(xml)) {
				using (XmlReader reader = XmlReader.Create(stringReader)) {
					try {
						return (AppliedFunctionExpression)xmlSerializer.Deserialize(reader);
					} catch (Exception ex) {
						if (ex.InnerException != null) {
							throw new Exception("There was an error deserializing AppliedFunctionExpression.\r\n" + ex.InnerException.Message);
						}

						throw new Exception("There was an error deserializing AppliedFunctionExpression.\r\n" + ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Validates expression and checks its type against expectedType. A bare name checks itself
		/// against the expected type through its own overload, without methodValidator. Any other
		/// expression must report exactly expectedType, except that int is accepted where decimal
		/// is expected; decimal where int is expected fails.
		/// </summary>
		internal static bool HasType(ITypeContext context, PropertyEvaluator propertyEvaluator, Expression expression, Type expectedType, out string message, MethodValidator methodValidator)
		{
			message = string.Empty;

			bool result;
			Type foundType;
			if (expression is AtomicNameExpression) {
				result = (expression as AtomicNameExpression).IsValid(context, propertyEvaluator, out message, expectedType);
			} else {
				result = expression.IsValid(context, propertyEvaluator, out foundType, out message, methodValidator);
				if (result) {
					if (foundType != expectedType) {
						if (foundType == typeof(int) && expectedType == typeof(decimal)) {
							// ok
						} else {
							result = false;
							message = string.Format("{0} does not have expected type {1}", expression, GetTypeName(expectedType));
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Strips the namespace for messages, so System.Decimal becomes Decimal; a null type gives
		/// the empty string.
		/// </summary>
		private static string GetTypeName(Type type)
		{
			string name = type != null ? type.ToString() : string.Empty;
			int ix = name.LastIndexOf('.');
			if (ix > 0) {
				return name.Substring(ix + 1);
			}

			return name;
		}

		/// <summary>
		/// Validates expression and fails unless its type is int or decimal; foundType is still set
		/// when the number check fails.
		/// </summary>
		internal static bool HasNumberType(ITypeContext context, PropertyEvaluator propertyEvaluator, Expression expression, out Type foundType, out string message, MethodValidator methodValidator)
		{
			message = string.Empty;
			bool result = expression.IsValid(context, propertyEvaluator, out foundType, out message, methodValidator);
			if (result) {
				if (!IsNumberType(foundType)) {
					result = false;
					message = string.Format("{0} is not a number", expression);
				}
			}

			return result;
		}

		/// <summary>
		/// Only int and decimal count as numbers in this class, so other numeric types such as
		/// double or long are rejected.
		/// </summary>
		private static bool IsNumberType(Type type)
		{
			return type == typeof(int) || type == typeof(decimal);
		}

		/// <summary>
		/// index must be within Arguments; a null element fails with its own message before any
		/// type check.
		/// </summary>
		private bool CheckArgument(ITypeContext context, PropertyEvaluator propertyEvaluator, int index, Type expectedArgumentType, out string message, MethodValidator methodValidator)
		{
			bool result;
			Expression argument = this.Arguments[index];
			if (argument == null) {
				result = false;
				message = "Null argument not allowed";
			} else {
				message = string.Empty;
				result = HasType(context, propertyEvaluator, argument, expectedArgumentType, out message, methodValidator);
			}

			return result;
		}

		/// <summary>
		/// Validates every argument in order and stops at the first failure, since the continue
		/// skips the rest. It requires exactly expectedArgumentType, with no int-to-decimal
		/// widening, unlike HasType. A null expectedArgumentType accepts any type.
		/// </summary>
		private bool CheckArguments(ITypeContext context, PropertyEvaluator propertyEvaluator, int count, Type expectedArgumentType, out string message, MethodValidator methodValidator)
		{
			if ((this.Arguments == null) || (this.Arguments.Count != count)) {
				message = string.Format("{0}: {1} arguments expected", this.FunctionName, count);
				return false;
			} else {
				bool result = true;
				message = string.Empty;
				foreach (Expression argument in this.Arguments) {
					if (result == false) continue;
					if (argument == null) {
						result = false;
						message = "Null argument not allowed";
					} else {
						Type foundType;
						result = argument.IsValid(context, propertyEvaluator, out foundType, out message, methodValidator);
						if (result) {
							if ((expectedArgumentType != null) && (foundType != expectedArgumentType)) {
								result = false;
								message = string.Format("{0} does not have type {1}", argument, GetTypeName(expectedArgumentType));
							}
						}
					}
				}

				return result;
			}
		}

		/// <summary>
		/// foundType ends as decimal if any argument is decimal, else int. It is overwritten while
		/// it is still null or int and kept once it is decimal, so (int, decimal) and (decimal,
		/// int) both give decimal. Checking stops at the first failure.
		/// </summary>
		private bool CheckNumberArguments(ITypeContext context, PropertyEvaluator propertyEvaluator, int count, out Type foundType, out string message, MethodValidator methodValidator)
		{
			foundType = null;
			if ((this.Arguments == null) || (this.Arguments.Count != count)) {
				message = GetArgCountMessage(count);
				return false;
			}

			bool result = true;
			message = string.Empty;
			foreach (Expression argument in this.Arguments) {
				if (result == false) continue;
				if (argument == null) {
					result = false;
					message = "Null argument not allowed";
				} else {
					Type argumentType;
					result = argument.IsValid(context, propertyEvaluator, out argumentType, out message, methodValidator);
					if (result) {
						if (IsNumberType(argumentType)) {
							if (foundType == null || foundType == typeof(int)) {
								foundType = argumentType;
							}
						} else {
							result = false;
							message = string.Format("{0} is not a number", argument);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Writes the node as text. A two-argument operator goes in infix form and a one-argument
		/// operator in prefix form. Anything else, including names with precedence 0, is written as
		/// the name followed by the argument list. operatorPrecedence is the enclosing operator's
		/// level, and position says which side of it this node sits on.
		/// </summary>
		internal override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
		{
			if (this.Arguments.Count == 2 && this.Precedence > 0) {
				// No brackets at the top level; Left and Right refine the default. On the left,
				// brackets appear when the parent binds tighter: a '+' (3) under '*' (2) prints as
				// (a + b) * c, while '*' under '+' prints a * b + c. On the right, equal
				// precedence also brackets, so a - (b - c) keeps its brackets while a - b - c
				// stays left-associative. NOT, AND and OR (5 and up) are always bracketed when
				// nested.
				bool addBrackets = position != ExpressionPosition.Unspecified;
				switch (position) {
					case ExpressionPosition.Left:
						addBrackets = operatorPrecedence < this.Precedence || (this.Precedence >= notOperatorRelPrecedence); 
						break;
					case ExpressionPosition.Right:
						addBrackets = operatorPrecedence <= this.Precedence || (this.Precedence >= notOperatorRelPrecedence);
						break;
				}

				if (addBrackets) {
					builder.Append('(');
				}

				// A missing operand prints as '???' so the text still shows where it is absent.
				if (this.Arguments[0] != null) {
					this.Arguments[0].AddString(builder, ExpressionPosition.Left, this.Precedence);
				} else {
					builder.Append("???");
				}
				builder.Append(' ');
				builder.Append(this.FunctionName);
				builder.Append(' ');
				if (this.Arguments[1] != null) {
					this.Arguments[1].AddString(builder, ExpressionPosition.Right, this.Precedence);
				} else {
					builder.Append("???");
				}

				if (addBrackets) {
					builder.Append(')');
				}
			} else if (this.Arguments.Count == 1 && this.Precedence > 0) {
				// Same bracket rules as the binary form. The operand is printed on the Left side
				// at this operator's precedence, so NOT a = b prints without inner brackets
				// because '=' (4) binds tighter than NOT (5).
				bool addBrackets = position != ExpressionPosition.Unspecified;
				switch (position) {
					case ExpressionPosition.Left:
						addBrackets = operatorPrecedence < this.Precedence || (this.Precedence >= notOperatorRelPrecedence); 
						break;
					case ExpressionPosition.Right:
						addBrackets = operatorPrecedence <= this.Precedence || (this.Precedence >= notOperatorRelPrecedence);
						break;
				}

				if (addBrackets) {
					builder.Append('(');
				}

				builder.Append(this.FunctionName);
				builder.Append(' ');
				if (this.Arguments[0] != null) {
					this.Arguments[0].AddString(builder, ExpressionPosition.Left, this.Precedence);
				} else {
					builder.Append("???");
				}

				if (addBrackets) {
					builder.Append(')');
				}
			} else {
				// Function-call form: the argument collection writes its own list after the name.
				builder.Append(this.FunctionName);
				this.Arguments.AddString(builder);
			}
		}

		public override object Clone()
		{
			// The constructor upper-cases the name again, and the arguments are copied into the
			// new node's own collection through CopyTo.
			AppliedFunctionExpression clone = new AppliedFunctionExpression(this.FunctionName);
			this.Arguments.CopyTo(clone.Arguments);
			return clone;
		}

		/// <summary>
		/// Variable queries and renames delegate to the argument collection; the function name
		/// itself is not treated as a variable.
		/// </summary>
		public override bool HasVariable(string name)
		{
			return this.Arguments.HasVariable(name);
		}

		public override int GetVariableReferenceCount(string name)
		{
			return this.Arguments.GetVariableReferenceCount(name);
		}

		public override void GetVariableReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, 
			string propertyName, string eventName, string name, List<ResourceReference> result)
		{
			this.Arguments.GetVariableReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, 
				propertyName, eventName, name, result);
		}

		public override void RenameVariable(string oldName, string newName)
		{
			this.Arguments.RenameVariable(oldName, newName);
		}

		protected internal override void AddVariableNames(List<string> names)
		{
			this.Arguments.AddVariableNames(names);
		}

		/// <summary>
		/// Matches this node's name case-insensitively, then searches the arguments.
		/// </summary>
		public override bool HasFunctionDeclaration(string name)
		{
			bool result = this.FunctionName.Equals(name, StringComparison.OrdinalIgnoreCase);
			result = result || this.Arguments.HasFunctionDeclaration(name);
			return result;
		}

		/// <summary>
		/// Counts this node once if its name matches, plus every match nested in the arguments.
		/// </summary>
		public override int GetFunctionDeclarationReferenceCount(string name)
		{
			int result = 0;
			if (this.FunctionName.Equals(name, StringComparison.OrdinalIgnoreCase)) {
				result++;
			}

			result += this.Arguments.GetFunctionDeclarationReferenceCount(name);
			return result;
		}

		/// <summary>
		/// Adds this node before its arguments' references, so the list is in pre-order. A null or
		/// empty name collects every node with a non-empty name. Index is the 1-based position of
		/// the entry in result at the time it is added.
		/// </summary>
		public override void GetFunctionDeclarationReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, 
			string propertyName, string eventName, string name, List<ResourceReference> result)
		{
			if (string.IsNullOrEmpty(name) || this.FunctionName.Equals(name, StringComparison.OrdinalIgnoreCase)) {
				if (!string.IsNullOrEmpty(this.FunctionName)) {
					ResourceReference fnRef = new ResourceReference();
					fnRef.ItemName = this.FunctionName;
					fnRef.ResourceSet = resourceSetName;
					fnRef.ResourceElementType = resourceElementType;
					fnRef.ResourceElementSubType = resourceElementSubType;
					fnRef.ResourceElementName = resourceElementName;
					fnRef.ControlName = controlName;
					fnRef.PropertyName = propertyName;
					fnRef.EventName = eventName;
					fnRef.Index = result.Count + 1;
					result.Add(fnRef);
				}
			}

			this.Arguments.GetFunctionDeclarationReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, 
				propertyName, eventName, name, result);
		}

		/// <summary>
		/// Renames this node if its name matches case-insensitively, then all nested matches;
		/// newName is stored as given, not upper-cased.
		/// </summary>
		public override void RenameFunctionDeclaration(string oldName, string newName)
		{
			if (this.FunctionName.Equals(oldName, StringComparison.OrdinalIgnoreCase)) {
				this.FunctionName = newName;
			}

			this.Arguments.RenameFunctionDeclaration(oldName, newName);
		}
	}
}
