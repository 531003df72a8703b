/*
 * Builds condition expressions as trees of name expressions, compared with ExpressionHelper. The
 * shared private GetHasDataType hangs ValueType and then DataType under a given root and compares
 * the result with the enum member's name. Each public method only picks the root: the field
 * definition, the field property definition, the Parent of a category or special-answer
 * definition, or the FieldProperty of a field property category definition. Every call builds new
 * trees.
 */
using System;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
	internal static class ConditionHelper
	{
		internal static Expression GetHasDataType(DataType dataType)
		{
			return GetHasDataType(GetFieldDefinition(), dataType);
		}

		internal static Expression GetFieldPropertyHasDataType(DataType dataType)
		{
			return GetHasDataType(GetFieldPropertyDefinition(), dataType);
		}

		private static Expression GetHasDataType(NameExpression field, DataType dataType)
		{
			// For FieldDefinition and Set, this reads FieldDefinition, then ValueType, then
			// DataType.
			Expression dataTypeExpression = new ComposedNameExpression
			{
				Child = "DataType",
				Parent = new ComposedNameExpression
				{
					Child = "ValueType",
					Parent = field
				}
			};

			// The compared value is the enum member's name, such as Enumeration, not its number.
			Expression value = new AtomicNameExpression(Enum.GetName(typeof(DataType), dataType));

			return ExpressionHelper.GetEquals(dataTypeExpression, value);
		}

		internal static Expression GetCategoryHasDataType(DataType dataType)
		{
			return GetHasDataType(GetParentField(typeof(CategoryDefinition)), dataType);
		}

		internal static Expression GetFieldPropertyCategoryHasDataType(DataType dataType)
		{
			return GetHasDataType(GetFieldProperty(), dataType);
		}

		internal static Expression GetSpecialAnswerHasDataType(DataType dataType)
		{
			return GetHasDataType(GetParentField(typeof(SpecialAnswerDefinition)), dataType);
		}

		/// <summary>
		/// Uses the type's short name, so CategoryDefinition gives CategoryDefinition with Parent
		/// under it.
		/// </summary>
		private static NameExpression GetParentField(Type definitionType)
		{
			return new ComposedNameExpression
			{
				Parent = new AtomicNameExpression(definitionType.Name), 
				Child = "Parent"
			};
		}

		private static NameExpression GetFieldProperty()
		{
			return new ComposedNameExpression
			{
				Parent = new AtomicNameExpression(typeof(FieldPropertyCategoryDefinition).Name), 
				Child = "FieldProperty"
			};
		}

		/// <summary>
		/// True when the field's data type is Enumeration or Set.
		/// </summary>
		internal static Expression GetIsCategoryField()
		{
			return ExpressionHelper.GetOr(GetHasDataType(DataType.Enumeration), 
			                              GetHasDataType(DataType.Set));
		}

		/// <summary>
		/// Builds the Count of AllowedSpecialAnswers on the field definition.
		/// </summary>
		internal static Expression GetSpecialAnswerCount()
		{
			return new ComposedNameExpression
			{
				Child = "Count", 
				Parent = new ComposedNameExpression
				{
					Child = "AllowedSpecialAnswers", 
					Parent = GetFieldDefinition()
				}
			};
		}

		internal static AtomicNameExpression GetFieldDefinition()
		{
			return new AtomicNameExpression(typeof(FieldDefinition).Name);
		}

		internal static AtomicNameExpression GetFieldPropertyDefinition()
		{
			return new AtomicNameExpression(typeof(FieldPropertyDefinition).Name);
		}
	}
}
