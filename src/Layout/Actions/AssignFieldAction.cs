/*
 * Action that assigns a value to a field, written as AssignField(field, value, expression) with an
 * optional client-side flag appended at the end.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
	public class AssignFieldAction : AssignValueAction
	{

		#region Properties

		public override ActionKind Kind
		{
			get
			{
				return ActionKind.AssignField;
			}
		}

		public override string ToString()
		{
			string formattedFieldName = FieldName.ToString();
			if (FieldName.UseExplicit)
				formattedFieldName = ActionsEventHandler.SetQuotes(formattedFieldName);

			string formattedValue = ValueAsString.ToString();
			if (ValueAsString.UseExplicit)
				formattedValue = ActionsEventHandler.SetQuotes(formattedValue);

			// An empty quoted pair stands for no expression. When parsed back, the parameter
			// parser unquotes it to an empty string, which becomes ValueProperty.
			string formattedExpression = "''";
			Types.Property<PritaNor.Blaise.Layout.Expressions.Expression> property = Value;
			if (property.TypedValue != null)
			{
				formattedExpression = "{Expression " + ValueProperty + "}";
			}
			return string.Format("AssignField({0}, {1}, {2}{3})", formattedFieldName, formattedValue, formattedExpression, ClientSideFieldNamePart);
		}

		public override void SetParameters(List<string> parameters)
		{
			// Fewer than two parameters leave the action unchanged, and each later parameter is
			// read only when present.
			if (parameters.Count >= 2)
			{
				FieldName.SetValue(parameters[0]);
				ValueAsString.SetValue(parameters[1]);
				if (parameters.Count >= 3)
				{
					string value = parameters[2];
					if (!string.IsNullOrEmpty(value) && value.StartsWith("{Expression "))
					{
						// Strips the {Expression prefix and the last character, taken to be the
						// closing brace, trimming whitespace on both sides: {Expression a + 1}
						// gives a + 1.
						value = value.Substring("{Expression ".Length).TrimStart(System.Array.Empty<char>());
						value = value.Substring(0, value.Length - 1).TrimEnd(System.Array.Empty<char>());
					}
					ValueProperty = value;
					if (parameters.Count >= 4)
					{
						IsClientSideFieldName = System.Convert.ToBoolean(parameters[3]);
					}
				}
			}
		}

		#endregion
	}
}
