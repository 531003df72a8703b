/*
 * Binds a SeekBar to a numeric data value. The bar's position is pushed from the value when the
 * value changes, and a new value is written back only when the user releases the thumb. The
 * constructor computes the numeric range from the value type and subscribes to value changes
 * before syncing once, so the range is known before the first sync. Touch start and stop, as well
 * as ordinary focus changes, are reported through GotFocus and LostFocus. The remaining members
 * expose the slider to the layout engine's measurement and data binding.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using Math = System.Math;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public partial class SliderControl : SeekBar, SeekBar.IOnSeekBarChangeListener, Android.Runtime.IJavaObject, IDisposable, IHasMeasuredControl, ICalculatesSize, IHasDataField, IHasGetDataValueObject, IHasSizeConstraints
    {
        /// <summary>
        /// Null when the bound object is not a DataField; Field can replace it without changing the
        /// bound value object.
        /// </summary>
        protected DataField _field;
        protected IDataValueObject _dataValueObject;
        private MeasuredControl _measuredControl; 
        /// <summary>
        /// These keep their previous values, zero on a new slider, when the value type supplies no
        /// numeric limit.
        /// </summary>
        private decimal _minvalue;
        private decimal _maxvalue;
        /// <summary>
        /// Difference between maximum and minimum, used to map a progress percentage back to a
        /// value. It is zero when both limits are equal or absent.
        /// </summary>
        private decimal _valueRange;
        public event EventHandler GotFocus;
        public event EventHandler LostFocus;

        public SliderControl(Context context, IDataValueObject dataValueObject, IBaseControl baseControl)
            : base(context)
        {
            this._dataValueObject = dataValueObject;
            this._field = this._dataValueObject as DataField;
            this._measuredControl = new MeasuredControl(this, baseControl);
            // The slider listens to its own seek events, which is how a user's drag becomes a data
            // write.
            SetOnSeekBarChangeListener(this);
            this._dataValueObject.DataValue.Changed += this.DataValueChanged;
            FocusChange += SliderControl_FocusChange;
            GetMinAndMaxValue();
            // Null event args are fine here because DataValueChanged does not read its arguments.
            this.DataValueChanged(this, null);
            // Tinting needs API level 21 or later, so older devices keep the default theme
            // colours.
            if ((int) Build.VERSION.SdkInt >= 21) {
                // The enabled, disabled, unchecked and checked states all map to one colour, so
                // the tint does not change with state.
                int[][] states = {
                    new [] {global::Android.Resource.Attribute.Enabled},
                    new [] {-global::Android.Resource.Attribute.Enabled},
                    new [] {-global::Android.Resource.Attribute.Checked},
                    new [] {global::Android.Resource.Attribute.Checked}
                };
                int[] colors = {
                    global::Android.Graphics.Color.Rgb(5,129,162),
                    global::Android.Graphics.Color.Rgb(5,129,162),
                    global::Android.Graphics.Color.Rgb(5,129,162),
                    global::Android.Graphics.Color.Rgb(5,129,162)
                };

                int[] colors2 = {
                    global::Android.Graphics.Color.Rgb(5,129,162),
                    global::Android.Graphics.Color.Rgb(5,129,162),
                    global::Android.Graphics.Color.Rgb(5,129,162),
                    global::Android.Graphics.Color.Rgb(5,129,162),
                };

                this.ProgressTintList = new global::Android.Content.Res.ColorStateList(states, colors);
                this.ThumbTintList = new global::Android.Content.Res.ColorStateList(states, colors);
                this.ProgressBackgroundTintList = new global::Android.Content.Res.ColorStateList(states, colors2);
            }
        }

        private void SliderControl_FocusChange(object sender, FocusChangeEventArgs e)
        {
            // Null args are ignored; otherwise the view's own focus change is forwarded as
            // GotFocus or LostFocus.
            if (e != null) {
                if (e.HasFocus && GotFocus != null)
                    GotFocus(this, EventArgs.Empty);
                else if(!e.HasFocus && LostFocus != null)
                    LostFocus(this, EventArgs.Empty);
            }
        }

        protected virtual void DataValueChanged(object sender, PropertyChangedEventArgs e)
        {
            var data = this._dataValueObject.DataValue;
            // Only an actual response moves the bar; for any other answer status the bar stays
            // where it was.
            if (data.AnswerStatus == AnswerStatus.Response) {
                SetProgress(data);
            }
        }

        public decimal MinValue
        {
            get { return _minvalue; }
            set { _minvalue = value; }
        }

        public decimal MaxValue
        {
            get { return _maxvalue; }
            set { _maxvalue = value; }
        }

        protected void GetMinAndMaxValue()
        {
            bool useMin = true;
            bool useMax = true;
            if (this._dataValueObject != null) {
                // Only Integer and Decimal values get a range; other types leave the limits
                // unchanged.
                switch (this._dataValueObject.DataValue.DataType) {
                    case DataType.Integer:
                    case (DataType) DataTypeEx.Decimal: {
                        var numberType = this._dataValueObject.ValueType as INumberType;
                        // With explicit ranges, the result is their outer bounds, ignoring any
                        // gap: ranges 1..10 and 20..50 give minimum 1 and maximum 50. Limits of
                        // any other kind are skipped.
                        if (numberType.Ranges != null) {
                            foreach (var range in numberType.Ranges) {
                                if (range.MinValue.Kind == RangeLimitKind.Number) {
                                    if (useMin)
                                        this._minvalue = range.MinValue.Value;
                                    else
                                        this._minvalue = Math.Min(this._minvalue, range.MinValue.Value);
                                    // After the first numeric lower limit, later ones can only
                                    // lower the minimum, just as later upper limits can only raise
                                    // the maximum.
                                    useMin = false;
                                }
                                if (range.MaxValue.Kind == RangeLimitKind.Number) {
                                    if (useMax)
                                        this._maxvalue = range.MaxValue.Value;
                                    else
                                        this._maxvalue = Math.Max(this._maxvalue, range.MaxValue.Value);
                                    useMax = false;
                                }
                            }
                        }
                        else {
                            // Here useMin and useMax are still true, so the type's own numeric
                            // limits are taken as they are.
                            if (numberType.MinValue.Kind == RangeLimitKind.Number) {
                                if (useMin)
                                    this._minvalue = numberType.MinValue.Value;
                                else
                                    this._minvalue = Math.Min(this._minvalue, numberType.MinValue.Value);
                                useMin = false;
                            }
                            if (numberType.MaxValue.Kind == RangeLimitKind.Number) {
                                if (useMax)
                                    this._maxvalue = numberType.MaxValue.Value;
                                else
                                    this._maxvalue = Math.Max(this._maxvalue, numberType.MaxValue.Value);
                                useMax = false;
                            }
                        }
                        break;
                    }
                }
            }
            // For the example ranges above this gives 49.
            this._valueRange = this._maxvalue - this._minvalue;
        }

        /// <summary>
        /// Progress changes during a drag write nothing; the value is written only in
        /// OnStopTrackingTouch.
        /// </summary>
        void SeekBar.IOnSeekBarChangeListener.OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
        {
        }

        void SeekBar.IOnSeekBarChangeListener.OnStartTrackingTouch(SeekBar seekBar)
        {
            if (GotFocus != null)
                GotFocus(this, EventArgs.Empty);
        }

        void SeekBar.IOnSeekBarChangeListener.OnStopTrackingTouch(SeekBar seekBar)
        {
            // Progress is treated as a percentage of the range. With minimum 1, range 49 and
            // progress 40, the value is 1 + 49 × 0.4 = 20.6, which an Integer field rounds to 21.
            Decimal curfraction = System.Convert.ToDecimal(seekBar.Progress);
            Decimal value = this._minvalue + this._valueRange * (curfraction / new decimal(100));
            // Int values are rounded to whole numbers. Decimal values are not rounded here.
            if (this._dataValueObject.DataValue.DataType == DataType.Integer)
                value = Math.Round(value);
            // The value is written as a string formatted with the current culture.
            this._dataValueObject.DataValue.Assign(value.ToString());
            // LostFocus follows the write and pairs with the GotFocus raised when the drag began.
            if (LostFocus != null)
                LostFocus(this, EventArgs.Empty);
        }

        IntPtr Android.Runtime.IJavaObject.Handle
        {
            get { return Handle; }
        }

        void IDisposable.Dispose()
        {
            
        }

        public IMeasuredControl MeasuredControl
        {
            get { 
                return this._measuredControl; 
            }
            set {
                // A value that is not a MeasuredControl leaves the slider with none.
                this._measuredControl = null;
                this._measuredControl = value as MeasuredControl;
            }
        }

        public void CreateView()
        {
            Helper.CreateView(this._measuredControl);
        }

        public virtual void RefreshView()
        {
            Helper.RefreshView(this._measuredControl);
        }

        public SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            // Measurement is delegated entirely to ControlMeasurement, which receives this slider
            // itself.
            var sf = ControlMeasurement.CalculateSize(this, availableWidth, availableHeight);
            return new SizeF(sf.Width, sf.Height);
        }

        public IDataValueObject GetDataValueObject()
        {
            return this._dataValueObject;
        }

        public ICalculatesTextSize CalculatesTextSize {
            get { return this as ICalculatesTextSize; }
        }

        /// <summary>
        /// Unlike the cast-based accessors, data field, size constraint and value object access
        /// return this slider directly, since it implements those interfaces.
        /// </summary>
        public IHasDataField HasDataField
        {
            get
            {
                return this;
            }
        }

        public IHasFontInfo HasFontInfo
        {
            get
            {
                return this as IHasFontInfo;
            }
        }

        public IHasSizeConstraints HasSizeConstraints
        {
            get
            {
                return this;
            }
        }

        public IContainsRichText ContainsRichText
        {
            get
            {
                return this as IContainsRichText;
            }
        }

        public DataField Field
        {
            get
            {
                return this._field;
            }
            set
            {
                this._field = value;
            }
        }

        /// <summary>
        /// Fixed minimum native sizes reported to measurement, independent of the current value or
        /// range.
        /// </summary>
        public float MinimalNativeWidth
        {
            get { 
                return 30; 
            }
        }

        public float MinimalNativeHeight
        {
            get {
                return 50; 
            }
        }

        public int DefaultTextLength
        {
            get {
                return -1;
            }
        }

        public float AddToCalculatedHeight
        {
            get {
                return 0;
            }
        }

        public float AddToCalculatedWidth
        {
            get {
                return 0;
            }
        }

        public IHasGetDataValueObject HasGetDataValueObject
        {
            get
            {
                return this;
            }
        }
    }
}
