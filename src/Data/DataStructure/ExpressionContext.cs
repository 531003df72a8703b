/*
 * Converts answered data values into typed expression values, builds typed default values, and
 * resolves function expressions to their computable function objects. ToExpressionValue unwraps an
 * answered value into the matching expression class, and falls back to a default for any other
 * answer status. The GetDefaultValue overloads all funnel into one switch on ExpressionType,
 * reaching it from DataType or TypeStructure by matching enum member names; the default produced
 * carries a caller-chosen status, or Erroneous when none is given. GetFunction searches the static
 * function collections in a fixed order; those collections are created once and shared by every
 * caller.
 */
#region Imported Types

using System;
using PritaNor.Blaise.Data.DataStructure.ComputableFunctions;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;

#endregion

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <publicRef>
    /// <title>Class ExpressionContext</title>
    /// <description>Static class never to be instantiated that defines common expression functionality.</description>
    /// </publicRef>
    public static class ExpressionContext
    {
        /// <summary>
        /// Creates an IExpressionValue to correspond to an IDataValue.
        /// </summary>
        /// <param name="value"> To be converted.</param>
        /// <returns> Created IExpressionValue.</returns>
        public static IExpressionValue ToExpressionValue(IDataValue value)
        {
            // A null value gives null. Only an answered value (AnswerStatus.Response) is
            // unwrapped; every other answer status yields the zero-or-empty default for its data
            // type, marked Erroneous.
            if (value != null)
            {
                if (value.AnswerStatus == AnswerStatus.Response)
                {
                    // Each case casts to the IDataValue<T> whose T matches the data type, so a
                    // value whose runtime type lacks that interface throws InvalidCastException; a
                    // data type with no case here leaves the switch and ends at the null return.
                    switch (value.DataType)
                    {
                        case DataType.String:
                            {
                                return new StringExpressionValue(((IDataValue<string>)value).Value);
                            }

                        case DataType.Real:
                            {
                                return new RealExpressionValue(((IDataValue<decimal>)value).Value);
                            }

                        case DataType.Date:
                            {
                                return new DateExpressionValue(((IDataValue<DateTime>)value).Value);
                            }

                        // Date and Time both carry a DateTime payload; only the wrapper class
                        // differs.
                        case DataType.Time:
                            {
                                return new TimeExpressionValue(((IDataValue<DateTime>)value).Value);
                            }

                        case DataType.Enumeration:
                            {
                                return new EnumerationExpressionValue(((IDataValue<int>)value).Value);
                            }

                        case DataType.Classification:
                            {
                                return new ClassificationExpressionValue(((IDataValue<string>)value).Value);
                            }

                        case DataType.Set:
                            {
                                return new SetExpressionValue(((IDataValue<int[]>)value).Value);
                            }

                        // Integer data is read as decimal, the same payload type as Real, so only
                        // the wrapper class and its ExpressionType tell the two apart.
                        case DataType.Integer:
                            {
                                return new IntegerExpressionValue(((IDataValue<decimal>)value).Value);
                            }
                    }
                }
                else
                {
                    // Create default value
                    return ExpressionContext.GetDefaultValue(value.DataType);
                }
            }

            // Reached for a null value, or for an answered value whose DataType has no case above.
            return null;
        }

        /// <summary>
        /// Converts a DataType to an ExpressionType.
        /// </summary>
        /// <param name="datatype"> To be converted.</param>
        /// <returns> Converted ExpressionType.</returns>
        internal static ExpressionType ToExpressionType(DataType datatype)
        {
            // Maps by enum member name, not by numeric value: DataType.Real becomes the text
            // "Real" and then ExpressionType.Real. A name with no ExpressionType member makes
            // Enum.Parse throw ArgumentException, and an undefined numeric DataType gives a null
            // name, which Enum.Parse rejects with ArgumentNullException.
            return (ExpressionType)Enum.Parse(typeof(ExpressionType), Enum.GetName(typeof(DataType), datatype));
        }

        /// <summary>
        /// Creates a default value for the specified data type.
        /// </summary>
        /// <param name="datatype"> Data type of the value to be created.</param>
        /// <returns> Default value.</returns>
        /// <remarks> The expression status of the created expression is 'Erroneous'.</remarks>
        internal static IExpressionValue GetDefaultValue(DataType datatype)
        {
            return ExpressionContext.GetDefaultValue(datatype, ExpressionStatus.Erroneous);
        }

        /// <summary>
        /// Converts to ExpressionType by name and delegates to the switch below, so the throwing
        /// rules of ToExpressionType apply here as well.
        /// </summary>
        internal static IExpressionValue GetDefaultValue(DataType datatype, ExpressionStatus status)
        {
            return GetDefaultValue(ToExpressionType(datatype), status);
        }

        /// <summary>
        /// As with the other overloads that take no status, the default is marked Erroneous.
        /// </summary>
        internal static IExpressionValue GetDefaultValue(ExpressionType expressiontype)
        {
            return ExpressionContext.GetDefaultValue(expressiontype, ExpressionStatus.Erroneous);
        }

        /// <summary>
        /// Every overload ends here. The value built is the type's zero: 0, an empty string,
        /// DateTime's default, an empty set, false, or an empty delta.
        /// </summary>
        internal static IExpressionValue GetDefaultValue(ExpressionType expressiontype, ExpressionStatus status)
        {
            // The status is written after construction through the Expression base type, so each
            // value constructed below must be an Expression or that cast throws
            // InvalidCastException.
            IExpressionValue value = null;
            switch (expressiontype)
            {
                case ExpressionType.Integer:
                    {
                        value = new IntegerExpressionValue(0);
                        break;
                    }

                case ExpressionType.Real:
                    {
                        value = new RealExpressionValue(0);
                        break;
                    }

                case ExpressionType.String:
                    {
                        value = new StringExpressionValue(string.Empty);
                        break;
                    }

                case ExpressionType.Date:
                    {
                        value = new DateExpressionValue(new DateTime());
                        break;
                    }

                case ExpressionType.Time:
                    {
                        value = new TimeExpressionValue(new DateTime());
                        break;
                    }

                case ExpressionType.Enumeration:
                    {
                        value = new EnumerationExpressionValue(0);
                        break;
                    }

                case ExpressionType.Classification:
                    {
                        value = new ClassificationExpressionValue(string.Empty);
                        break;
                    }

                case ExpressionType.Set:
                    {
                        value = new SetExpressionValue(new int[0]);
                        break;
                    }

                case ExpressionType.Boolean:
                    {
                        value = new BoolExpressionValue(false);
                        break;
                    }

                case ExpressionType.DeltaDate:
                    {
                        value = new DeltaDateExpressionValue(new DeltaDate());
                        break;
                    }

                case ExpressionType.DeltaTime:
                    {
                        value = new DeltaTimeExpressionValue(new TimeSpan());
                        break;
                    }

                // Any ExpressionType without one of the eleven cases above throws, so a new
                // expression type needs its own case here.
                default:
                    {
                        throw new ArgumentException("Invalid datatype");
                    }
            }

            ((Expression)value).ExpressionStatus = status;
            return value;
        }

        internal static IExpressionValue GetDefaultValue(Meta.Runtime.Expressions.IExpression expression)
        {
            return ExpressionContext.GetDefaultValue(expression, ExpressionStatus.Erroneous);
        }

        /// <summary>
        /// A null expression, or one without a TypeName, yields null, as does any TypeStructure not
        /// listed, such as Array or BlockName.
        /// </summary>
        internal static IExpressionValue GetDefaultValue(Meta.Runtime.Expressions.IExpression expression, ExpressionStatus status)
        {
            if ((expression != null) && (expression.TypeName != null))
            {
                switch ((expression.TypeName).TypeStructure)
                {
                    case TypeStructure.String:
                    case TypeStructure.Integer:
                    case TypeStructure.Real:
                    case TypeStructure.Date:
                    case TypeStructure.Time:
                    case TypeStructure.Enumeration:
                    case TypeStructure.Classification:
                    case TypeStructure.Set:
                        {
                            // The code relies on each listed TypeStructure name also naming a
                            // DataType member: TypeStructure.Date becomes "Date", then
                            // DataType.Date, then ExpressionType.Date. A listed name missing from
                            // DataType would make Enum.Parse throw here.
                            return GetDefaultValue((DataType)Enum.Parse(typeof(DataType), Enum.GetName(typeof(TypeStructure), (expression.TypeName).TypeStructure)), status);
                        }

                    // Boolean, DeltaDate and DeltaTime are mapped straight to ExpressionType
                    // rather than through DataType.
                    case TypeStructure.Boolean:
                        {
                            return GetDefaultValue(ExpressionType.Boolean, status);
                        }

                    case TypeStructure.DeltaDate:
                        {
                            return GetDefaultValue(ExpressionType.DeltaDate, status);
                        }

                    case TypeStructure.DeltaTime:
                        {
                            return GetDefaultValue(ExpressionType.DeltaTime, status);
                        }

                    // An external function's result is given a String default.
                    case TypeStructure.ExternalFunction:
                        {
                            return GetDefaultValue(ExpressionType.String, status);
                        }
                }
            }

            return null;
        }

        /// <summary>
        /// Any expression that isn't an INameExpression, including null, gives false; IsParameter
        /// below follows the same rule.
        /// </summary>
        internal static bool IsField(IExpression expression)
        {
            var nameExpression = expression as INameExpression;
            return nameExpression != null && nameExpression.ObjectStructure == ObjectStructure.Field;
        }

        internal static bool IsParameter(IExpression expression)
        {
            var nameExpression = expression as INameExpression;
            return nameExpression != null && nameExpression.ObjectStructure == ObjectStructure.Parameter;
        }

        /// <summary>
        /// Determines whether the specified expression refers to a field or quantifier that can contain data values.
        /// </summary>
        /// <param name="expression"> Expression to be checked.</param>
        /// <returns> True if the expression refers to a field.</returns>
        internal static bool CanBeDataValueOwner(Meta.Runtime.Expressions.IExpression expression)
        {
            // Fields, quantifiers, parameters and locals count as owners; every other object
            // structure gives false.
            var nameExpression = expression as INameExpression;
            if (nameExpression != null)
            {

                switch (nameExpression.ObjectStructure)
                {
                    case ObjectStructure.Field:
                    case ObjectStructure.Quantifier:
                    case ObjectStructure.Parameter:
                    case ObjectStructure.Local:
                        {
                            return true;
                        }
                }
            }

            return false;
        }

        internal static ComputableFunction GetFunction(IAppliedFunctionExpression expression)
        {
            return ExpressionContext.GetFunction(expression, true);
        }

        /// <summary>
        /// Resolves a function by its ID. An ID found in DataFieldFunctions always ends in that
        /// branch, returning either the data field version or the value version of the same ID, and
        /// no other collection is searched. With allowDataFieldFunction false that branch is
        /// skipped and the chain below runs.
        /// </summary>
        internal static ComputableFunction GetFunction(IAppliedFunctionExpression expression, bool allowDataFieldFunction)
        {
            if (allowDataFieldFunction && DataFieldFunctions.Contains(expression.ID))
            {
                // Both Arguments[0] and Arguments[1] are read. For example, a field name as first
                // argument and a literal as second selects the data field version, while two
                // literals select the value version.
                if (CanBeDataValueOwner(expression.Arguments[0]) || CanBeDataValueOwner(expression.Arguments[1]))
                {
                    // We have a first||second parameter, so the library function will behave itself
                    return DataFieldFunctions[expression.ID];
                }
                
                // no first or no second parameter, not a real library function, so we take the alternative, value version
                return ValueFunctions[expression.ID];
            }

            // Each later collection is tried only while the result is still null, in the order
            // External, Record, ExtractNamePart, Range, CheckSettings, Block, then Value. An ID
            // registered in two of these collections therefore resolves to the earlier one.
            ComputableFunction func = ExternalFunctions[expression.ID];

            if (func == null)
            {
                func = RecordFunctions[expression.ID];
            }
            
            if (func == null)
            {
                func = ExtractNamePartFunctions[expression.ID];
            }

            if (func == null)
            {
                func = RangeFunctions[expression.ID];
            }

            if (func == null)
            {
                func = CheckSettingsFunctions[expression.ID];
            }

            if (func == null)
            {
                func = BlockFunctions[expression.ID];
            }
            
            // ValueFunctions is the last resort, and its result is returned as is.
            return func ?? ValueFunctions[expression.ID];
            

        }

        /// <summary>
        /// Contains all instantiated value functions.
        /// </summary>
        internal static ValueFunctionCollection ValueFunctions = new ValueFunctionCollection();

        /// <summary>
        /// Contains all instantiated datafield functions.
        /// </summary>
        internal static DataFieldFunctionCollection DataFieldFunctions = new DataFieldFunctionCollection();

        /// <summary>
        /// The function collections are static fields, created once when the class is first used,
        /// so every record and every evaluation shares the same instances.
        /// </summary>
        internal static BlockFunctionCollection BlockFunctions = new BlockFunctionCollection();

        internal static StandardProcedureCollection StandardProcedures = new StandardProcedureCollection();
        
        internal static ExternalFunctionCollection ExternalFunctions = new ExternalFunctionCollection();
    internal static RangeFunctionCollection RangeFunctions = new RangeFunctionCollection();
        /// <summary>
        /// Contains instantiated CheckSettings functions.
        /// </summary>
        internal static CheckSettingsFunctionCollection CheckSettingsFunctions = new CheckSettingsFunctionCollection();
        internal static RecordFunctionCollection RecordFunctions = new RecordFunctionCollection();

        /// <summary>
        /// Functions that operate on parts of names: Name<em>part</em>OfName(s)
        /// </summary>
        internal static ExtractNamePartFunctionCollection ExtractNamePartFunctions = new ExtractNamePartFunctionCollection();
    }
}
