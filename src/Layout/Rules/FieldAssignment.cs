/*
 * Sets a named property of a named field to the value of an expression, stored in XML as three
 * attributes. RightHandSideText converts RightHandSide to and from its text form, and gives empty
 * text when no expression is set.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.ExpressionParser;

namespace PritaNor.Blaise.Layout.Rules {
    public class FieldAssignment : Rule {
        [XmlAttribute]
        public string FieldName { get; set; }

        [XmlAttribute]
        public string PropertyName { get; set; }

        [XmlIgnore]
        public Expression RightHandSide { get; set; }

        [XmlAttribute(AttributeName = "RightHandSide")]
        public string RightHandSideText {
            get {
                if (RightHandSide != null) {
                    return RightHandSide.ToString();
                }

                return string.Empty;
            }
            set {
                RightHandSide = ExpressionParser.ExpressionParser.ParseBooleanExpression(value);
            }
        }
    }
}
