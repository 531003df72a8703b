/*
 * Rich text that picks ThenText or ElseText by a boolean condition. In XML the condition is an
 * attribute string, parsed when it is set. The element name chooses each branch's concrete type,
 * and branches may be conditional themselves, so texts can nest.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Controls
{
	public class ConditionalRichText : XmlRichText
	{
		private Expression _condition;

		internal const string ThenTextName = "ThenText";
		internal const string ElseTextName = "ElseText";

		[XmlAttribute(AttributeName = "Condition")]
		public string ConditionAttribute
		{
			// A missing condition is written as an empty string.
			get { return _condition != null ? _condition.ToString() : string.Empty; }
			set { Condition = ExpressionParser.ExpressionParser.ParseBooleanExpression(value); }
		}

		[XmlIgnore]
		public Expression Condition
		{
			get { return _condition; }
			set { _condition = value; }
		}

		[XmlElement(ElementName = "ExpressionThenText", Type = typeof (ExpressionRichText))]
		[XmlElement(ElementName = ThenTextName, Type = typeof (SimpleRichText))]
		[XmlElement(ElementName = "ConditionalThenText", Type = typeof (ConditionalRichText))]
		public XmlRichText ThenText { get; set; }

		[XmlElement(ElementName = ElseTextName, Type = typeof (SimpleRichText))]
		[XmlElement(ElementName = "ConditionalElseText", Type = typeof (ConditionalRichText))]
		[XmlElement(ElementName = "ExpressionElseText", Type = typeof (ExpressionRichText))]
		public XmlRichText ElseText { get; set; }
	}
}
