/*
 * Describes a layout set by its settings and an optional boolean condition. A condition set
 * through SetCondition or ConditionAsString is checked against a type context in which the
 * variable Client has the ClientFeatures type. An invalid or non-boolean expression throws
 * ArgumentException. The condition is written to XML as a string attribute only when one is
 * present.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.ExpressionParser;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    public class LayoutSetInfo : BaseInfo
    {
        Expression _condition;

        public LayoutSettings Settings { get; set; }

        public override DataKind Kind
        {
            get
            {
                return DataKind.LayoutSetInfo;
            }
        }

        /// <summary>
        /// Subclasses can override this to supply a different set of variables for validating
        /// conditions.
        /// </summary>
        protected virtual ITypeContext GetTypeContext()
        {
            var result = new TypeContext();
            var clientType = typeof(ClientFeatures);
            result.VariableTypes.Add("Client", clientType);
            return result;
        }

        public Expression GetCondition()
        {
            return _condition;
        }

        public void SetCondition(Expression value)
        {
            if (value != null)
            {
                ITypeContext typeContext = GetTypeContext();
                System.Type typeOfExpression;
                string messages;
                // Both checks run before the assignment, so a rejected expression leaves the
                // previous condition in place.
                if (!value.IsValid(typeContext, out typeOfExpression, out messages))
                {
                    throw new System.ArgumentException(messages);
                }
                if (typeOfExpression != typeof(bool))
                {
                    throw new System.ArgumentException("Boolean expression expected");
                }
            }
            _condition = value;
        }

        [XmlAttribute]
        public string ConditionAsString
        {
            get
            {
                if (_condition != null)
                {
                    return _condition.ToString();
                }
                return string.Empty;
            }

            set
            {
                // null or an empty string clears the condition instead of parsing it.
                if (!string.IsNullOrEmpty(value))
                {
                    SetCondition(ExpressionParser.ExpressionParser.ParseBooleanExpression(value));
                }
                else
                {
                    SetCondition(null);
                }
            }
        }

        /// <summary>
        /// Follows the XmlSerializer ShouldSerialize convention, so the attribute is omitted when
        /// there is no condition.
        /// </summary>
        public bool ShouldSerializeConditionAsString()
        {
            return _condition != null;
        }
    }
}
