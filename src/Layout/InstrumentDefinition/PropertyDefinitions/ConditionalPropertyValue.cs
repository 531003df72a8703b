/*
 * Describes a property value that picks between a then branch and an else branch using a boolean
 * condition held as a parsed expression. Each branch is a nested condition, an expression or a
 * constant. SetValue walks a matching layout conditional value and passes its then and else values
 * down into the branches, creating constant branches where none exist.
 */
using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions
{
	public class ConditionalPropertyValue : PropertyValue
	{
		[XmlIgnore]
		public Expression Condition { get; set; }

		[XmlAttribute(AttributeName = "Condition")]
		public string ConditionText
		{
			get
			{
				if (this.Condition != null)
				{
					return this.Condition.ToString();
				}
				return string.Empty;
			}
			// Parsing happens on every assignment, including the assignment made while reading
			// XML.
			set
			{
				this.Condition = ExpressionParser.ExpressionParser.ParseBooleanExpression(value);
			}
		}

		[XmlElement(typeof(ConditionalPropertyValue), ElementName = "ThenValue")]
		[XmlElement(typeof(ExpressionPropertyValue), ElementName = "ThenExpression")]
		public PropertyValue ThenValue { get; set; }

		/// <summary>
		/// Only nested conditions and expressions have element mappings, so a constant branch is
		/// left out of the XML.
		/// </summary>
		public bool ShouldSerializeThenValue()
		{
			return this.ThenValue is ConditionalPropertyValue || this.ThenValue is ExpressionPropertyValue;
		}

		[XmlElement(typeof(ConditionalPropertyValue), ElementName = "ElseValue")]
		[XmlElement(typeof(ExpressionPropertyValue), ElementName = "ElseExpression")]
		public PropertyValue ElseValue { get; set; }

		public bool ShouldSerializeElseValue()
		{
			return this.ElseValue is ConditionalPropertyValue || this.ElseValue is ExpressionPropertyValue;
		}

		/// <summary>
		/// Does nothing to the branches unless the layout value is itself conditional. A missing
		/// branch is first filled with a ConstantPropertyValue, so both branches always receive the
		/// layout's then and else values, recursively through nested conditions.
		/// </summary>
		public override void SetValue(Types.PropertyValue layoutPropertyValue, IProvideContext contextProvider, IContext pageContext)
		{
			var propValue = layoutPropertyValue as Types.ConditionalPropertyValue;
			if (this.Condition != null)
			{
				// Sanity check on condition.
				Type type;
				string error;
				this.Condition.IsValid(pageContext, out type, out error);
			}
			if (propValue != null)
			{
				if (this.ThenValue == null)
				{
					this.ThenValue = new ConstantPropertyValue();
				}
				if (this.ThenValue != null)
				{
					this.ThenValue.SetValue(propValue.ThenValue, contextProvider, pageContext);
				}
				if (this.ElseValue == null)
				{
					this.ElseValue = new ConstantPropertyValue();
				}
				if (this.ElseValue != null)
				{
					this.ElseValue.SetValue(propValue.ElseValue, contextProvider, pageContext);
				}
			}
		}

		public override PropertyValueKind Kind
		{
			get { return PropertyValueKind.Condition; }
		}
	}
}
