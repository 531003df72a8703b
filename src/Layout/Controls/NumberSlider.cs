/*
 * Defines a slider for numeric answers with two display settings: how many ticks fall within each
 * label interval, and the spacing between labels. Both are styleable, conditional properties with
 * a default of 1, and each is written to XML only when changed. TickFrequency combines them into
 * the distance between ticks. The system text added depends on whether the numeric value type
 * carries ranges.
 */
using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Expressions;
using System.ComponentModel;
using PritaNor.Blaise.Layout.ExpressionParser;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;

namespace PritaNor.Blaise.Layout.Controls
{
    public class NumberSlider : SliderBase                               
    {
        /// <summary>
        /// A number type with at least one range gets the range text. Number types without ranges,
        /// and value types that are not number types, get the plain number text.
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
        public override ControlKind Kind
        {
            get { return ControlKind.NumberSlider; }
        }

        #region TicksPerInterval

        public const string TicksPerIntervalName = "TicksPerInterval";

        protected override void InitProperties()
        {
            base.InitProperties();
            // Both defaults are 1, so an unconfigured slider puts one tick per label interval of
            // 1.
            AddProperty(TicksPerIntervalName, new Property<Cardinal>(new Cardinal(1))
                                                  {
                                                      IsStyleable = true,
                                                      IsConditionalValueAllowed = true
                                                  });
            AddProperty(LabelIntervalName, new Property<decimal>(1) 
                                               {
                                                   IsStyleable = true, 
                                                   IsConditionalValueAllowed = true
                                               });
        }

        [Description("TicksPerInterval determines how often ticks are added. " +
                     "Ticks are positioned at Minimum, " +
                     "Minimum+ n x TicksPerInterval, .. Maximum")]
        public Property<Cardinal> TicksPerInterval
        {
            get { return GetProperty(TicksPerIntervalName) as Property<Cardinal>; }
        }

        [XmlAttribute(AttributeName = TicksPerIntervalName)]
        public string TicksPerIntervalProperty
        {
            get { return TicksPerInterval.ToString(); }
            set { TicksPerInterval.SetValue(value); }
        }

        /// <summary>
        /// HasDefaultValue compares against the registered Cardinal(1), so only a changed value
        /// produces the attribute.
        /// </summary>
        public virtual bool ShouldSerializeTicksPerIntervalProperty()
        {
            return !TicksPerInterval.HasDefaultValue;
        }

        public int GetTicksPerInterval()
        {
            return TicksPerInterval.TypedValue.Value;
        }

        #endregion


        #region LabelInterval

        public const string LabelIntervalName = "LabelInterval";

        [Description("LabelInterval determines how large the interval is between labels. " +
                     "Labels are positioned at Minimum, " +
                     "Minimum+ n x LabelInterval, .. Maximum")]
        public Property<decimal> LabelInterval
        {
            get { return GetProperty(LabelIntervalName) as Property<decimal>; }
        }

        [XmlAttribute(AttributeName = LabelIntervalName)]
        public string LabelIntervalProperty
        {
            get { return LabelInterval.ToString(); }
            set { LabelInterval.SetValue(value); }
        }

        public virtual bool ShouldSerializeLabelIntervalProperty()
        {
            return !LabelInterval.HasDefaultValue;
        }

        /// <summary>
        /// The decimal property is converted to double so TickFrequency can divide in floating
        /// point.
        /// </summary>
        public double GetLabelInterval()
        {
            return Convert.ToDouble(LabelInterval.TypedValue);
        }

        public double TickFrequency
        {
            // Divides the label spacing by the tick count, clamped to at least 1. With
            // LabelInterval 10 and TicksPerInterval 4 ticks fall every 2.5; with 0 ticks the
            // divisor becomes 1, giving 10 with no division by zero.
            get { return GetLabelInterval()/Math.Max(GetTicksPerInterval(), 1); }
        }

        #endregion


        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }
    }
}
