using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Base class for XmlRichText classes
    /// </summary>
    public abstract class XmlRichText
    {
        /// <summary>
        /// Create a corresponding XmlRichText instance depending on the actual type of the PropertyValue
        /// </summary>
        /// <param name="value">The PropertyValue to use</param>
        /// <returns>A corresponding XmlRichText instance for the given PropertyValue instance. null if the PropertyValue type is not supported</returns>
        public static XmlRichText Create(PropertyValue value)
        {
            // Conditional values are checked first and each branch is converted by calling Create
            // again, so nested conditions become nested rich text. A branch of an unsupported type
            // becomes a null ThenText or ElseText.
            if (value is ConditionalPropertyValue)
            {
                ConditionalPropertyValue condValue = (value as ConditionalPropertyValue);
                return new ConditionalRichText
                {
                    Condition = condValue.Condition,
                    ThenText = Create(condValue.ThenValue),
                    ElseText = Create(condValue.ElseValue)
                };
            }

            // Only a simple value holding RichText matches here; simple values of any other type
            // drop through and give null.
            if (value is SimplePropertyValue<RichText>)
            {
                return new SimpleRichText { RichText = (value as SimplePropertyValue<PritaNor.Blaise.Layout.TextMarkup.RichText>).TypedValue };
            }

            if (value is ExpressionPropertyValue)
            {
                ExpressionPropertyValue expressionValue = (value as ExpressionPropertyValue);
                return new ExpressionRichText { Definition = expressionValue.Definition };
            }

            // Callers must handle null for any other PropertyValue kind.
            return null;
        }
    }
}
