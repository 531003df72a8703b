/*
 * Action that assigns a value to a named property of a field, written as
 * AssignFieldProperty(field, property, value, expression) with an optional client-side flag. It
 * adds FieldPropertyName to the properties of AssignValueAction. Compared with AssignField, the
 * value, expression and flag each sit one position further right, both in ToString and in
 * SetParameters.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
	public class AssignFieldPropertyAction : AssignValueAction
    {
		#region Fields

		internal const string FieldPropertyNameName = "FieldPropertyName";
		#endregion

		#region Overridable methods

        protected override void InitProperties()
		{
			base.InitProperties();
			// The predicate is false for IsVisited in any letter case. The property is not
			// styleable and may hold a conditional value.
			AddProperty(FieldPropertyNameName, new PredicateProperty<string>((name) => !StringComparer.OrdinalIgnoreCase.Equals("IsVisited", name), string.Empty) { IsStyleable = false, IsConditionalValueAllowed = true });
		}

		#endregion

		#region Properties

		public override ActionKind Kind
		{
			get
			{
				return ActionKind.AssignFieldProperty;
			}
		}
		#region FieldPropertyName
		public Property<string> FieldPropertyName
		{
			get { return GetProperty(FieldPropertyNameName, true) as Property<string>; }
		}
		[XmlAttribute(AttributeName = FieldPropertyNameName)]
		public string FieldPropertyNameProperty
		{
			get
			{
				return FieldPropertyName.ToString();
			}
			set
			{
				FieldPropertyName.SetValue(value);
			}
		}
		/// <summary>
		/// XmlSerializer calls this to omit the attribute while the property still has its default
		/// value.
		/// </summary>
		public virtual bool ShouldSerializeFieldPropertyNameProperty()
		{
			return !FieldPropertyName.HasDefaultValue;
		}
		public string GetFieldPropertyName()
		{
			return FieldPropertyName.TypedValue;
		}
		#endregion
		#endregion

		#region Methods

		public override string ToString()
		{
			string formattedFieldName = FieldName.ToString();
			if (FieldName.UseExplicit)
				formattedFieldName = ActionsEventHandler.SetQuotes(formattedFieldName);

			string propertyName = FieldPropertyName.ToString();
			if (FieldPropertyName.UseExplicit)
				propertyName = ActionsEventHandler.SetQuotes(propertyName);

			string formattedValue = ValueAsString.ToString();
			if (ValueAsString.UseExplicit)
				formattedValue = ActionsEventHandler.SetQuotes(formattedValue);

			string formattedExpression = "''";
			Types.Property<PritaNor.Blaise.Layout.Expressions.Expression> property = Value;
			if (property.TypedValue != null)
			{
				formattedExpression = "{Expression " + ValueProperty + "}";
			}


			// The argument order here must match the indexes read in SetParameters; otherwise text
			// written by ToString would parse into the wrong properties.
			return string.Format("AssignFieldProperty({0}, {1}, {2}, {3}{4})", formattedFieldName, propertyName, formattedValue, formattedExpression, ClientSideFieldNamePart);
		}
		public override void SetParameters(List<string> parameters)
		{
			// Field, property and value are required, so with fewer than three parameters nothing
			// is set. The expression and the client-side flag are read only when given.
			if (parameters.Count >= 3)
			{
				FieldName.SetValue(parameters[0]);
				FieldPropertyName.SetValue(parameters[1]);
				ValueAsString.SetValue(parameters[2]);
				if (parameters.Count >= 4)
				{
					string value = parameters[3];
					if (!string.IsNullOrEmpty(value) && value.StartsWith("{Expression "))
					{
						value = value.Substring("{Expression ".Length).TrimStart(System.Array.Empty<char>());
						value = value.Substring(0, value.Length - 1).TrimEnd(System.Array.Empty<char>());
					}
					ValueProperty = value;
					if (parameters.Count >= 5)
					{
						// Convert.ToBoolean accepts True or False in any letter case and throws
						// for any other text.
						IsClientSideFieldName = System.Convert.ToBoolean(parameters[4]);
					}
				}
			}
		}
		public override void CopyTo(Action target)
		{
			base.CopyTo(target);
			AssignFieldPropertyAction action = target as AssignFieldPropertyAction;
			if (action != null)
			{
				// After the base copy, the field property name is carried over through its text
				// form.
				action.FieldPropertyName.SetValue(FieldPropertyName.ToString());
			}
		}

		#endregion
	}
}
