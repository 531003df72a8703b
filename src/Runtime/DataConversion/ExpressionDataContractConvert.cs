/*
 * Converts expression trees between the layout model and data-contract classes, in both
 * directions. Three forward families (unsuffixed, 2, 201606) map layout nodes to data-contract
 * classes, and one reverse path maps data-contract interfaces back to layout nodes. Each method
 * tests the node's runtime type in a fixed chain of checks, builds a fresh target node and
 * recurses into arguments, branches and parents. Expression converters hand name nodes to the name
 * converter of the same family, which calls back into that family's expression converter for
 * method-call arguments and indexes. No state is kept between calls.
 */
using System;
using System.Collections.Generic;

using DataCommon = PritaNor.Blaise.Runtime.DataContract.Common;
using LayoutExpressions = PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Runtime.DataConversion
{
	/// <summary>
	/// Provides stateless static methods to convert Expression objects between their run-time datacontract and meta-side variants.
	/// </summary>
	public static class ExpressionDataContractConvert
	{
		/// <summary>
		/// The unsuffixed family handles applied functions, names, serialized values and integer
		/// constants only, so booleans and conditionals reach the final throw. For example, f(x, 3)
		/// becomes an AppliedFunctionExpression whose Arguments are [name x, integer 3].
		/// </summary>
		public static DataCommon.Expressions.Expression ConvertExpression(LayoutExpressions.Expression expression)
		{
			// A null input gives a null output, so an absent subexpression stays absent rather
			// than failing.
			if (expression == null) return null;

			if (expression is LayoutExpressions.AppliedFunctionExpression)
			{
				var aexpr = expression as LayoutExpressions.AppliedFunctionExpression;
				var ret = new DataCommon.Expressions.AppliedFunctionExpression { FunctionName = aexpr.FunctionName };
				var args = new List<DataCommon.Expressions.Expression>();
				// Arguments are converted one by one in their original order, so argument
				// positions carry over unchanged.
				foreach (var arg in aexpr.Arguments)
				{
					args.Add(ConvertExpression(arg));
				}
				// With no arguments this gives an empty array, not null.
				ret.Arguments = args.ToArray();
				return ret;
			}
			if (expression is LayoutExpressions.NameExpression) return ConvertNameExpression(expression as LayoutExpressions.NameExpression);
			// A serialized value becomes a string constant holding its string form, whatever type
			// the value had before serialization.
			if (expression is LayoutExpressions.SerializedValue) return new DataCommon.Expressions.StringConstantExpression { Value = (expression as LayoutExpressions.SerializedValue).ValueAsString };
			if (expression is LayoutExpressions.IntegerConstantExpression) return new DataCommon.Expressions.IntegerConstantExpression { Value = (expression as LayoutExpressions.IntegerConstantExpression).Value };

			// Any node type not tested above lands here, including nodes that another family
			// accepts.
			throw new ArgumentException("Convert Expression: unexpected expression: " + expression.ToString());
		}

		/// <summary>
		/// This is the same mapping as the unsuffixed family, producing the 2 classes and adding
		/// boolean constants.
		/// </summary>
		public static DataCommon.Expressions.Expression2 ConvertExpression2(LayoutExpressions.Expression expression)
		{
			if (expression == null) return null;

			if (expression is LayoutExpressions.AppliedFunctionExpression)
			{
				var aexpr = expression as LayoutExpressions.AppliedFunctionExpression;
				var ret = new DataCommon.Expressions.AppliedFunctionExpression2 { FunctionName = aexpr.FunctionName };
				var args = new List<DataCommon.Expressions.Expression2>();
				foreach (var arg in aexpr.Arguments)
				{
					args.Add(ConvertExpression2(arg));
				}
				ret.Arguments = args.ToArray();
				return ret;
			}
			// Name nodes go to ConvertNameExpression2, which converts method-call arguments back
			// through this method.
			if (expression is LayoutExpressions.NameExpression) return ConvertNameExpression2(expression as LayoutExpressions.NameExpression);
			if (expression is LayoutExpressions.SerializedValue) return new DataCommon.Expressions.StringConstantExpression2 { Value = (expression as LayoutExpressions.SerializedValue).ValueAsString };
			if (expression is LayoutExpressions.IntegerConstantExpression) return new DataCommon.Expressions.IntegerConstantExpression2 { Value = (expression as LayoutExpressions.IntegerConstantExpression).Value };
			if (expression is LayoutExpressions.BooleanConstantExpression) return new DataCommon.Expressions.BooleanConstantExpression2 { Value = (expression as LayoutExpressions.BooleanConstantExpression).Value };

			throw new ArgumentException("Convert Expression: unexpected expression: " + expression.ToString());
		}


		/// <summary>
		/// The 201606 family adds conditional expressions, and its name converter adds enumeration
		/// constants and indexed names.
		/// </summary>
		public static DataCommon.Expressions.Expression201606 ConvertExpression201606(LayoutExpressions.Expression expression)
		{
			if (expression == null) return null;

			if (expression is LayoutExpressions.AppliedFunctionExpression)
			{
				var aexpr = expression as LayoutExpressions.AppliedFunctionExpression;
				var ret = new DataCommon.Expressions.AppliedFunctionExpression201606 { FunctionName = aexpr.FunctionName };
				var args = new List<DataCommon.Expressions.Expression201606>();
				foreach (var arg in aexpr.Arguments)
				{
					args.Add(ConvertExpression201606(arg));
				}
				ret.Arguments = args.ToArray();
				return ret;
			}
			if (expression is LayoutExpressions.NameExpression) return ConvertNameExpression201606(expression as LayoutExpressions.NameExpression);
			if (expression is LayoutExpressions.SerializedValue) return new DataCommon.Expressions.StringConstantExpression201606 { Value = (expression as LayoutExpressions.SerializedValue).ValueAsString };
			if (expression is LayoutExpressions.IntegerConstantExpression) return new DataCommon.Expressions.IntegerConstantExpression201606 { Value = (expression as LayoutExpressions.IntegerConstantExpression).Value };
			if (expression is LayoutExpressions.BooleanConstantExpression) return new DataCommon.Expressions.BooleanConstantExpression201606 { Value = (expression as LayoutExpressions.BooleanConstantExpression).Value };
			// Condition, then-branch and else-branch are converted independently, so a null branch
			// stays null and the others are still converted.
			if (expression is LayoutExpressions.ConditionalExpression)
			{
				var cexpr = expression as LayoutExpressions.ConditionalExpression;

				return new DataCommon.Expressions.ConditionalExpression201606
				{
					Condition = ConvertExpression201606(cexpr.Condition),
					ThenValue = ConvertExpression201606(cexpr.ThenValue),
					ElseValue = ConvertExpression201606(cexpr.ElseValue)
				};
			}

			throw new ArgumentException("Convert Expression: unexpected expression: " + expression.ToString());
		}


		/// <summary>
		/// This reverse path tests interfaces rather than concrete classes, so it accepts any
		/// object implementing them. It covers the same node kinds as the 201606 family.
		/// </summary>
		public static LayoutExpressions.Expression ConvertExpression(DataCommon.Expressions.IExpression expression)
		{
			if (expression == null) return null;

			if (expression is DataCommon.Expressions.IAppliedFunctionExpression)
			{
				var aexpr = expression as DataCommon.Expressions.IAppliedFunctionExpression;
				var ret = new LayoutExpressions.AppliedFunctionExpression { FunctionName = aexpr.FunctionName };
				// Converted arguments are appended to the Arguments list of the new layout node,
				// which this method uses directly without creating it first.
				foreach (var arg in aexpr.GetArguments())
				{
					ret.Arguments.Add(ConvertExpression(arg));
				}

				return ret;
			}
			if (expression is DataCommon.Expressions.INameExpression) return ConvertNameExpression(expression as DataCommon.Expressions.INameExpression);
			// A string constant comes back as a SerializedValue whose ValueAsString is the
			// constant's text.
			if (expression is DataCommon.Expressions.IStringConstantExpression) return new LayoutExpressions.SerializedValue { ValueAsString = (expression as DataCommon.Expressions.IStringConstantExpression).Value };
			if (expression is DataCommon.Expressions.IIntegerConstantExpression) return new LayoutExpressions.IntegerConstantExpression { Value = (expression as DataCommon.Expressions.IIntegerConstantExpression).Value };
			if (expression is DataCommon.Expressions.IBooleanConstantExpression) return new LayoutExpressions.BooleanConstantExpression { Value = (expression as DataCommon.Expressions.IBooleanConstantExpression).Value };
			// Each branch is read through its getter and converted recursively, so nested
			// conditionals are rebuilt at every depth.
			if (expression is DataCommon.Expressions.IConditionalExpression)
			{
				var cexpr = expression as DataCommon.Expressions.IConditionalExpression;

				return new LayoutExpressions.ConditionalExpression
				{
					Condition = ConvertExpression(cexpr.GetCondition()),
					ThenValue = ConvertExpression(cexpr.GetThenValue()),
					ElseValue = ConvertExpression(cexpr.GetElseValue())
				};
			}

			throw new ArgumentException("Convert Expression: unexpected expression: " + expression.ToString());
		}


		/// <summary>
		/// This handles atomic, composed and method-call names. Indexed names fall through to the
		/// throw.
		/// </summary>
		public static DataCommon.Expressions.NameExpression ConvertNameExpression(LayoutExpressions.NameExpression expression)
		{
			if (expression is LayoutExpressions.AtomicNameExpression) return new DataCommon.Expressions.AtomicNameExpression { Name = (expression as LayoutExpressions.AtomicNameExpression).Name };
			if (expression is LayoutExpressions.ComposedNameExpression)
			{
				var cexpr = expression as LayoutExpressions.ComposedNameExpression;
				// Child is copied as is and only Parent is converted, so the recursion follows the
				// chain of parents. If a.b is stored as Child b with Parent a, it becomes a
				// composed node with Child b over an atomic node a.
				return new DataCommon.Expressions.ComposedNameExpression { Child = cexpr.Child, Parent = ConvertNameExpression(cexpr.Parent) };
			}
			if (expression is LayoutExpressions.MethodCallExpression)
			{
				var cexpr = expression as LayoutExpressions.MethodCallExpression;
				var ret = new DataCommon.Expressions.MethodCallExpression { MethodName = cexpr.MethodName };
				// The target object is converted as a name, but each argument is converted as a
				// full expression of the same family.
				ret.ObjectName = ConvertNameExpression(cexpr.ObjectName);
				var args = new List<DataCommon.Expressions.Expression>();
				foreach (var arg in cexpr.Arguments)
				{
					args.Add(ConvertExpression(arg));
				}
				ret.Arguments = args.ToArray();

				return ret;
			}

			throw new ArgumentException("Unexpected name expression: " + expression.ToString());
		}


		/// <summary>
		/// This mirrors ConvertNameExpression for the 2 classes. Method-call arguments go through
		/// ConvertExpression2.
		/// </summary>
		public static DataCommon.Expressions.NameExpression2 ConvertNameExpression2(LayoutExpressions.NameExpression expression)
		{
			if (expression is LayoutExpressions.AtomicNameExpression) return new DataCommon.Expressions.AtomicNameExpression2 { Name = (expression as LayoutExpressions.AtomicNameExpression).Name };
			if (expression is LayoutExpressions.ComposedNameExpression)
			{
				var cexpr = expression as LayoutExpressions.ComposedNameExpression;
				return new DataCommon.Expressions.ComposedNameExpression2 { Child = cexpr.Child, Parent = ConvertNameExpression2(cexpr.Parent) };
			}
			if (expression is LayoutExpressions.MethodCallExpression)
			{
				var cexpr = expression as LayoutExpressions.MethodCallExpression;
				var ret = new DataCommon.Expressions.MethodCallExpression2 { MethodName = cexpr.MethodName };
				ret.ObjectName = ConvertNameExpression2(cexpr.ObjectName);
				var args = new List<DataCommon.Expressions.Expression2>();
				foreach (var arg in cexpr.Arguments)
				{
					args.Add(ConvertExpression2(arg));
				}
				ret.Arguments = args.ToArray();

				return ret;
			}

			throw new ArgumentException("Unexpected name expression: " + expression.ToString());
		}


		/// <summary>
		/// Unlike the other name converters, this one can turn an atomic name into an enumeration
		/// constant, and it also handles indexed names.
		/// </summary>
		public static DataCommon.Expressions.NameExpression201606 ConvertNameExpression201606(LayoutExpressions.NameExpression expression)
		{
			if (expression is LayoutExpressions.AtomicNameExpression)
			{
				var aexpr = expression as LayoutExpressions.AtomicNameExpression;

				// convert named enumerration constants to their constant values
				var enumType = aexpr.EnumType;
				// Enum resolution is tried only when the layout node carries an EnumType.
				// Otherwise the name stays a plain atomic name.
				if (enumType != null)
				{
					try
					{
						// The name is parsed case-insensitively, so with an enum that has a member
						// Red, the name "red" resolves to it. The boxed result is then cast to
						// int, and the output keeps both the name and that value.
						var valueVar = Enum.Parse(enumType, aexpr.Name, true);
						// If the name matches no member, or the boxed value cannot be cast to int,
						// the exception is caught and the name falls back to a plain atomic name
						// below.
						return new DataCommon.Expressions.EnumerationConstantExpression201606 { Name = aexpr.Name, Value = (int) valueVar };
					}
					catch
					{
					}
				}

				return new DataCommon.Expressions.AtomicNameExpression201606 { Name = aexpr.Name };
			}

			if (expression is LayoutExpressions.ComposedNameExpression)
			{
				var cexpr = expression as LayoutExpressions.ComposedNameExpression;
				return new DataCommon.Expressions.ComposedNameExpression201606 { Child = cexpr.Child, Parent = ConvertNameExpression201606(cexpr.Parent) };
			}
			if (expression is LayoutExpressions.MethodCallExpression)
			{
				var cexpr = expression as LayoutExpressions.MethodCallExpression;
				var ret = new DataCommon.Expressions.MethodCallExpression201606 { MethodName = cexpr.MethodName };
				ret.ObjectName = ConvertNameExpression201606(cexpr.ObjectName);
				var args = new List<DataCommon.Expressions.Expression201606>();
				foreach (var arg in cexpr.Arguments)
				{
					args.Add(ConvertExpression201606(arg));
				}
				ret.Arguments = args.ToArray();

				return ret;
			}
			if (expression is LayoutExpressions.IndexedNameExpression)
			{
				var iexpr = expression as LayoutExpressions.IndexedNameExpression;
				// The collection is converted as a name and the index as a full expression, so an
				// index can itself be a function call or a conditional.
				return new DataCommon.Expressions.IndexedNameExpression201606 { Collection = ConvertNameExpression201606(iexpr.Collection), Index = ConvertExpression201606(iexpr.Index) };
			}

			throw new ArgumentException("Unexpected name expression: " + expression.ToString());
		}


		/// <summary>
		/// The reverse name conversion covers atomic, composed, method-call and indexed names,
		/// using getter methods on the interfaces.
		/// </summary>
		public static LayoutExpressions.NameExpression ConvertNameExpression(DataCommon.Expressions.INameExpression expression)
		{
			// The rebuilt atomic name carries only Name, so no EnumType is set on it here.
			if (expression is DataCommon.Expressions.IAtomicNameExpression) return new LayoutExpressions.AtomicNameExpression { Name = (expression as DataCommon.Expressions.IAtomicNameExpression).Name };
			if (expression is DataCommon.Expressions.IComposedNameExpression)
			{
				var cexpr = expression as DataCommon.Expressions.IComposedNameExpression;
				return new LayoutExpressions.ComposedNameExpression { Child = cexpr.Child, Parent = ConvertNameExpression(cexpr.GetParent()) };
			}
			if (expression is DataCommon.Expressions.IMethodCallExpression)
			{
				var cexpr = expression as DataCommon.Expressions.IMethodCallExpression;
				var ret = new LayoutExpressions.MethodCallExpression { MethodName = cexpr.MethodName };
				ret.ObjectName = ConvertNameExpression(cexpr.GetObjectName());
				// Arguments are appended in order to the method call's own Arguments list, through
				// the reverse ConvertExpression.
				foreach (var arg in cexpr.GetArguments())
				{
					ret.Arguments.Add(ConvertExpression(arg));
				}

				return ret;
			}
			if (expression is DataCommon.Expressions.IIndexedNameExpression)
			{
				var iexpr = expression as DataCommon.Expressions.IIndexedNameExpression;
				// The collection and index are rebuilt with the reverse name and expression
				// converters, mirroring the 201606 forward mapping.
				return new LayoutExpressions.IndexedNameExpression { Collection = ConvertNameExpression(iexpr.GetCollection()), Index = ConvertExpression(iexpr.GetIndex()) };
			}

			// A name interface not matched above, or a null name, ends here.
			throw new ArgumentException("Unexpected name expression: " + expression.ToString());
		}
	}
}
