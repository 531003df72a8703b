/*
 * Defines a numeric text box input control with a culture setting and a choice of answer
 * information text. The CultureInfo setting is excluded from XML, so it exists only while the
 * object is alive. The system text depends on whether the number value type has ranges.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;

namespace PritaNor.Blaise.Layout.Controls
{
    public class NumberTextBox : PasswordCharInputControl, IHasCultureInfo
    {
        /// <summary>
        /// Marked XmlIgnore, so it is not persisted and must be assigned again after deserializing.
        /// </summary>
        [XmlIgnore]
        public CultureInfo CultureInfo
        {
            get; set;
        }
    
        public override ControlKind Kind
        {
            get { return ControlKind.NumberTextBox; }
        }

        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }

        /// <summary>
        /// This matches NumberSlider: the range text is used when the number type has at least one
        /// range, and the plain number text in all other cases, including value types that are not
        /// numbers.
        /// </summary>
        protected override void InitSystemTexts(ValueType valuetype)
        {
            INumberType numberValueType = valuetype as INumberType;
            if (numberValueType != null && numberValueType.Ranges.Count > 0)
            {
                AddSystemText("txtAnswerRangeInfo");
            }
            else
            {
                AddSystemText("txtAnswerNumberInfo");
            }
        }
    }
}
