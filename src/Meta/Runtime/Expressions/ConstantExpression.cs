/*
 * Turns model constants into runtime constant expressions and creates empty runtime constants for
 * XML loading. Scalar conversion picks a class from the model's constant structure and, for
 * numbers, from the data type of the value type. Array conversion parses every element with the
 * value type of the array's member type, and can register the array type under a hierarchical
 * name. The XML helpers read only a type-structure attribute on the current element and return an
 * empty instance of the matching class.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;
using Cm = PritaNor.Blaise.Meta.Model;

using ConstantTypeStructure = PritaNor.Blaise.Meta.Model.ConstantTypeStructure;
using DataType = PritaNor.Blaise.Meta.ValueTypes.DataType;
using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
	public abstract partial class ConstantExpression : Expression, IConstantExpression
	{
		/// <summary>
		/// Attribute that holds the element structure of array constants;
		/// GetArrayConstantExpressionAhead reads it.
		/// </summary>
		internal const string xmlElementStructure = "ElementStructure";
		/// <summary>
		/// Attribute that holds the structure of every constant; GetConstantExpressionAhead reads
		/// it first.
		/// </summary>
		internal const string xmlTypeStructure = "TypeStructure";

		public abstract TypeStructure TypeStructure { get; }

		#region Protected class methods
		/// <summary>
		/// Derives the value type from the constant's own Blaise type, then parses the constant's
		/// text with it.
		/// </summary>
		internal static decimal GetNumber(Cm.IConstantExpression oldConstant)
		{
			return GetNumber(oldConstant, GetValueType(oldConstant));
		}
		/// <summary>
		/// Parses each string in Values in order with the same value type, so the result has one
		/// decimal per value in the same order; no values gives an empty array.
		/// </summary>
		internal static decimal[] GetNumbers(Cm.IArrayConstExpression oldConstant, ValueType valueType)
		{
			List<decimal> numbers = new List<decimal>();
			foreach (string value in oldConstant.Values)
			{
				numbers.Add(GetNumber(value, valueType));
			}
			return numbers.ToArray();
		}
		private static decimal GetNumber(Cm.IConstantExpression oldConstant, ValueType valueType)
		{
			return GetNumber(oldConstant.Text, valueType);
		}
		/// <summary>
		/// The number value type converts the text, so its own number format applies.
		/// </summary>
		private static decimal GetNumber(string value, ValueType valueType)
		{
			return (valueType as IConvertibleValueType<decimal>).TextToValue(value);
		}
		internal static ValueType GetValueType(Cm.IConstantExpression oldConstant)
		{
			// The constant's Blaise type is cast to a model value type, and the runtime value type
			// is derived from it.
			return (oldConstant.BlaiseType as Cm.IValueType).GetValueType();
		}
		internal static ValueType GetValueType(Cm.IArrayConstExpression oldConstant)
		{
			// For arrays the element's value type comes from the member type of the array type,
			// not from the array type itself.
			Cm.IArrayType arrayType = oldConstant.BlaiseType as Cm.IArrayType;
			return (arrayType.MemberType as Cm.IValueType).GetValueType();
		}
		#endregion

		#region ConstantExpression Convert methods
		internal static ConstantExpression Convert(Cm.IConstantExpression oldConstant,
													BasePreparedMetaEntity metaEntity, IObjectScope scope)
		{
			// Only string, number and boolean constants are converted; any other structure falls
			// through to the null at the end.
			switch (oldConstant.TypeStructure)
			{
				case ConstantTypeStructure.String:
					return new StringConstantExpression(oldConstant.Text);
				case ConstantTypeStructure.Number:
					// Real and Integer numbers both parse to decimal and differ only in the
					// expression class; any other data type breaks out and returns null.
					ValueType valueType = GetValueType(oldConstant);
					switch (valueType.DataType)
					{
						case DataType.Real:
							return new RealConstantExpression(GetNumber(oldConstant, valueType));
						case DataType.Integer:
							return new IntegerConstantExpression(GetNumber(oldConstant, valueType));
					}
					break;
				case ConstantTypeStructure.Boolean:
					// Boolean.Parse accepts "true" or "false" in any letter case and throws
					// FormatException on any other text.
					return new BooleanConstantExpression(Boolean.Parse(oldConstant.Text));
			}

			return null;
		}
		internal static ConstantExpression Convert(Cm.IArrayConstExpression oldConstant,
													BasePreparedMetaEntity metaEntity, IObjectScope scope,
													string hierarchicalName = null)
		{
			switch (oldConstant.ElementStructure)
			{
				case ConstantTypeStructure.String:
					StringArrayConstantExpression stringArray
						= new StringArrayConstantExpression(oldConstant.Values.ToArray());
					// The array's Blaise type is registered in the meta entity's types under the
					// hierarchical name only when a name is given; the returned type name is then
					// set on the new expression.
					if (!String.IsNullOrEmpty(hierarchicalName))
					{
						(stringArray as ISetTypeName).SetTypeName(
							metaEntity.GetTypes().AddNonNameType(oldConstant.BlaiseType, hierarchicalName));
					}
					return stringArray;
				case ConstantTypeStructure.Number:
					ValueType valueType = GetValueType(oldConstant);
					NumberArrayConstantExpression numberArray = null;
					switch (valueType.DataType)
					{
						case DataType.Real:
							numberArray = new RealArrayConstantExpression(GetNumbers(oldConstant, valueType));
							break;
						case DataType.Integer:
							numberArray = new IntegerArrayConstantExpression(GetNumbers(oldConstant, valueType));
							break;
					}
					// numberArray is still null when the data type is neither Real nor Integer;
					// the break then leads to the null return.
					if (numberArray != null)
					{
						if (!String.IsNullOrEmpty(hierarchicalName))
						{
							(numberArray as ISetTypeName).SetTypeName(
								metaEntity.GetTypes().AddNonNameType(oldConstant.BlaiseType, hierarchicalName));
						}
						return numberArray;
					}
					break;
			}
			return null;
		}
		internal static SetConstantExpression Convert(Cm.ISetExpression oldSetExpression)
		{
			// Creation and filling are two steps; Init takes the model set expression.
			SetConstantExpression result = new SetConstantExpression();
			result.Init(oldSetExpression);
			return result;
		}
		#endregion

		#region GetConstantExpression methods
		/// <summary>
		/// Reads an attribute but does not move the reader, so the returned empty constant can then
		/// read the element itself. Enum.Parse throws when the attribute is missing or names no
		/// TypeStructure member, and any structure not listed throws NotImplementedException.
		/// </summary>
		internal static ConstantExpression GetConstantExpressionAhead(XmlReader reader)
		{
			TypeStructure structure = (TypeStructure)Enum.Parse(
									typeof(TypeStructure), reader.GetAttribute(xmlTypeStructure));

			switch (structure)
			{
				case TypeStructure.Integer:
					return new IntegerConstantExpression();
				case TypeStructure.Real:
					return new RealConstantExpression();
				case TypeStructure.String:
					return new StringConstantExpression();
				case TypeStructure.Enumeration:
					return new EnumerationConstantExpression();
				case TypeStructure.Classification:
					return new ClassificationConstantExpression();
				case TypeStructure.Set:
					return new SetConstantExpression();
				case TypeStructure.Boolean:
					return new BooleanConstantExpression();
				case TypeStructure.Array:
					// Arrays need a second attribute on the same element to choose the element
					// class.
					return GetArrayConstantExpressionAhead(reader);
				default:
					throw new NotImplementedException();
			}
		}
		/// <summary>
		/// Only string, integer and real element arrays can be loaded; other element structures
		/// throw NotImplementedException.
		/// </summary>
		internal static ConstantExpression GetArrayConstantExpressionAhead(XmlReader reader)
		{
			TypeStructure elementStructure = (TypeStructure)Enum.Parse(
									typeof(TypeStructure), reader.GetAttribute(xmlElementStructure));
			switch (elementStructure)
			{
				case TypeStructure.String:
					return new StringArrayConstantExpression();
				case TypeStructure.Integer:
					return new IntegerArrayConstantExpression();
				case TypeStructure.Real:
					return new RealArrayConstantExpression();
				default:
					throw new NotImplementedException();
			}
		}
		#endregion
	}
}
