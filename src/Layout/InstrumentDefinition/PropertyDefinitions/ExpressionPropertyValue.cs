/*
 * A property value backed by a parsed expression that serializes to XML as text in the Expression
 * attribute. TypeName records the expected result type, and when it resolves to Boolean the text
 * is parsed as a condition.
 */
using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions
{
    public class ExpressionPropertyValue : PropertyValue
    {
        [XmlAttribute]
        public string TypeName { get; set; }

        #region XML serialization properties

        public void SetType(Type type)
        {
            // Stores a short form of the type name, which the ExpressionText setter expands again
            // with GetFullTypeName.
            TypeName = Style.GetShortTypeName(type.ToString());
        }

        [XmlIgnore]
        public Expression Expression { get; set; }

        [XmlAttribute(AttributeName = "Expression")]
        public string ExpressionText
        {
            get 
            {
                if (Expression != null)
                {
                    return Expression.ToString();
                }
                // A missing expression serializes as an empty attribute.
                return string.Empty; 
            }
            set
            {
                // The setter reads TypeName, so TypeName must be set first for the Boolean parser
                // to be chosen; otherwise the general parser is used.
                bool isConditionType = false;
                if (!string.IsNullOrEmpty(TypeName))
                {
                    isConditionType =
                        Style.GetType(Style.GetFullTypeName(TypeName)) ==
                        typeof (System.Boolean);
                }
                if (isConditionType)
                {
                    Expression = ExpressionParser.ExpressionParser.ParseBooleanExpression(value);
                }
                else
                {
                    Expression = ExpressionParser.ExpressionParser.ParseExpression(value);
                }
            }
        }

        #endregion // XML serialization properties

        public override void SetValue(Types.PropertyValue layoutPropertyValue, IProvideContext contextProvider, IContext pageContext)
        {
            if (Expression != null)
            {
                Type type;
                string error;
                // Checks the expression against the page context; nothing happens when Expression
                // is null.
                Expression.IsValid(pageContext, out type, out error);
            }
        }

        public override PropertyValueKind Kind
        {
            get { return PropertyValueKind.Expression; }
        }
    }
}
