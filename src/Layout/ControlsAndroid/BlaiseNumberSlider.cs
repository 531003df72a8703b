/*
 * A number slider that sets the inner slider's bounds from the field's numeric value type and has
 * no tick grid. GetMinAndMaxValue reads the data type from the inner slider's data value object
 * but reads the ranges from its Field. It writes only the bounds it finds back into the inner
 * slider's MinValue and MaxValue. The min and max strings are read from those same properties.
 */
using System;
using Android.Content;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class BlaiseNumberSlider : BlaiseSliderControl
    {
        public BlaiseNumberSlider(Context context, IDataValueObject dataValueObject, IBaseControl baseControl, RenderState state, bool isLeftToRight, string localeIdentifier = null) :
            base(context, dataValueObject, baseControl, state, isLeftToRight, localeIdentifier)
        {
        }

        /// <summary>
        /// Both return null until the inner slider exists.
        /// </summary>
        protected override string GetMinValueString()
        {
            // decimal.ToString() uses the current culture, so a bound of 2.5 may show as "2,5".
            return _sliderControl == null ? null : _sliderControl.MinValue.ToString();
        }

        protected override string GetMaxValueString()
        {
            return _sliderControl == null ? null : _sliderControl.MaxValue.ToString();
        }

        /// <summary>
        /// Uses the same range rule as SliderControl: lowest inclusive minimum to highest inclusive
        /// maximum across all ranges. A bound with no inclusive limit is left as it is.
        /// </summary>
        protected override void GetMinAndMaxValue()
        {
            // These start at 0, but they reach the slider only when a matching inclusive limit was
            // found.
            decimal _minvalue = 0;
            decimal _maxvalue = 0;
            // True until the first inclusive minimum is seen. That first value replaces the 0
            // start instead of being compared with it, so a single range 5..9 gives a minimum of
            // 5, not 0.
            bool useMin = true;
            bool useMax = true;
            // A missing Field leaves both bounds as they are.
            if (this._sliderControl.Field != null) {
                switch (this._sliderControl.GetDataValueObject().DataValue.DataType) {
                    case PritaNor.Blaise.Meta.ValueTypes.DataType.Integer:
                    // The extension enum value is cast so Decimal can share this case with
                    // Integer. Any other data type falls out of the switch and leaves both bounds
                    // unchanged.
                    case (PritaNor.Blaise.Meta.ValueTypes.DataType) PritaNor.Blaise.Meta.ValueTypes.DataTypeEx.Decimal: {
                        // The as-cast is not null-checked, so the field's value type must be an
                        // INumberType.
                        var numberType = this._sliderControl.Field.ValueType as PritaNor.Blaise.Meta.ValueTypes.INumberType;
                        // Ranges take precedence, and the value type's own MinValue and MaxValue
                        // are read only when Ranges is null. For example, ranges 3..8 and 1..5
                        // give 1..8: the minimum becomes 3 and then Math.Min gives 1, while the
                        // maximum stays at 8.
                        if (numberType.Ranges != null) {
                            foreach (var range in numberType.Ranges) {
                                if (range.MinValue.Kind == PritaNor.Blaise.Meta.ValueTypes.RangeLimitKind.Number) {
                                    if (useMin)
                                        _minvalue = range.MinValue.Value;
                                    else
                                        _minvalue = Math.Min(_minvalue, range.MinValue.Value);
                                    useMin = false;
                                }
                                if (range.MaxValue.Kind == PritaNor.Blaise.Meta.ValueTypes.RangeLimitKind.Number) {
                                    if (useMax)
                                        _maxvalue = range.MaxValue.Value;
                                    else
                                        _maxvalue = Math.Max(_maxvalue, range.MaxValue.Value);
                                    useMax = false;
                                }
                            }
                        }
                        else {
                            if (numberType.MinValue.Kind == PritaNor.Blaise.Meta.ValueTypes.RangeLimitKind.Number) {
                                if (useMin)
                                    _minvalue = numberType.MinValue.Value;
                                else
                                    _minvalue = Math.Min(_minvalue, numberType.MinValue.Value);
                                useMin = false;
                            }
                            if (numberType.MaxValue.Kind == PritaNor.Blaise.Meta.ValueTypes.RangeLimitKind.Number) {
                                if (useMax)
                                    _maxvalue = numberType.MaxValue.Value;
                                else
                                    _maxvalue = Math.Max(_maxvalue, numberType.MaxValue.Value);
                                useMax = false;
                            }
                        }
                        break;
                    }
                }
            }
            // A bound with no inclusive limit keeps the slider's existing value. The value span
            // that SliderControl stored in its own GetMinAndMaxValue is not recomputed by these
            // assignments.
            if (!useMin)
                _sliderControl.MinValue = _minvalue;
            if (!useMax)
                _sliderControl.MaxValue = _maxvalue;
        }

        /// <summary>
        /// Number sliders have no tick grid, so these overrides do nothing.
        /// </summary>
        protected override void AddTickerGrid(IBaseControl baseControl)
        {
            
        }

        protected override void DrawTicker()
        {
            
        }
    }
}
