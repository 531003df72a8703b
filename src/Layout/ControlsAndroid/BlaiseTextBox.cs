/*
 * Binds an Android text entry box to a Blaise data value and keeps the two in step in both
 * directions. The value's type decides the keyboard, the input filters and the maximum length. The
 * shared _change tag stops each direction from echoing the other: text written from the data is
 * tagged Data, so BlaiseTextBox_TextChanged ignores it, and user typing is tagged User, so
 * DataValue_Changed ignores the value change it causes. The box also reports text and control
 * sizes to the layout measurement code, and Dispose() hands it back to a pool when one is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;

using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.ControlsAndroid.Filters;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataEntry.Shared;

using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Meta.ValueTypes;

using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;
using PritaNor.Blaise.Shared.Util;
using EventHandler = System.EventHandler;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class BlaiseTextBox : EditText, IBlaiseInputControl, IBindToDataObject, IHasMeasuredControl, IHasDataField, IHasGetDataValueObject, IHasFontInfo, ICalculatesTextSize, IHasSizeConstraints, ICalculatesSize, IPoolable
    {

        /// <summary>
        /// Password transformation that wraps the source text in PasswordCharSequence, so each
        /// visible character is drawn as an asterisk.
        /// </summary>
        public class AsteriskPasswordTransformationMethod : PasswordTransformationMethod
        {
            private Java.Lang.ICharSequence _passwordChar;

            public AsteriskPasswordTransformationMethod(string passwordChar)
            {
                _passwordChar = new Java.Lang.String(passwordChar);
            }

            /// <summary>
            /// The returned wrapper keeps the source's length and handle, so only the characters
            /// shown change and the stored text does not.
            /// </summary>
            public override Java.Lang.ICharSequence GetTransformationFormatted(Java.Lang.ICharSequence source, View view)
            {
                return new PasswordCharSequence(source);
            }

            /// <summary>
            /// CharAt returns '*' for every index. Length, SubSequenceFormatted, enumeration and
            /// Handle are all taken from the wrapped source, and Dispose disposes that source too.
            /// </summary>
            private class PasswordCharSequence : Java.Lang.ICharSequence
            {
                private Java.Lang.ICharSequence mSource;

                public PasswordCharSequence(Java.Lang.ICharSequence source)
                {
                    mSource = source;
                }

                /// <summary>
                /// Exposes the source's Java handle, so wherever a handle is used the wrapper
                /// passes as the same underlying object.
                /// </summary>
                public IntPtr Handle
                {
                    get
                    {
                        return mSource.Handle;
                    }
                }

                public char CharAt(int index)
                {
                    return '*';
                }

                public void Dispose()
                {
                    mSource.Dispose();
                }

                public IEnumerator<char> GetEnumerator()
                {
                    return mSource.GetEnumerator();
                }

                public int Length()
                {
                    return mSource.Length();
                }

                public Java.Lang.ICharSequence SubSequenceFormatted(int start, int end)
                {
                    return mSource.SubSequenceFormatted(start, end);
                }

                System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
                {
                    return mSource.GetEnumerator();
                }
            }
        }

        protected DataField _field;
        /// <summary>
        /// The bound value object. The data constructor subscribes to its DataValue.Changed event
        /// and Dispose(bool) unsubscribes and clears it; Value and GetDataValueObject read it.
        /// </summary>
        protected IDataValueObject _dataValueObject;
        /// <summary>
        /// Tags who is changing the text right now (Data, User or None), so the two change handlers
        /// can skip the events they caused themselves.
        /// </summary>
        protected ChangeOrigine _change;
        /// <summary>
        /// Set after every text change not tagged Data, and cleared only by ClearChanged.
        /// </summary>
        protected bool _changed;
        protected GradientDrawable _background;
        /// <summary>
        /// Starts at 18. The data constructor replaces it with the value type's length, and
        /// BlaiseTextBox_TextChanged compares the text length with it to decide when auto-enter
        /// raises ValueComplete.
        /// </summary>
        protected int _maxLength = 18;

        protected IMeasuredControl _measuredControl;

        /// <summary>
        /// Watermark text, font and colour, copied from the base control by the constructor when it
        /// has a watermark.
        /// </summary>
        protected String _placeHolderText;
        protected Typeface _placeHolderFont;
        protected Android.Graphics.Color _placeHolderTextColor;
        protected LayoutModelState _state;
        /// <summary>
        /// When non-null, Dispose() releases the box into this pool instead of disposing it, unless
        /// the pool is already disposed.
        /// </summary>
        Pool<BlaiseTextBox> _pool;

        protected bool _autoEnter;
        /// <summary>
        /// Culture name used to parse Datetime and Time text. It is set only when a state is given:
        /// the state's active culture, or the current UI culture when that is empty.
        /// </summary>
        protected string _localeIdentifier;

        /// <summary>
        /// Raised only with auto-enter, when the typed text reaches exactly _maxLength characters.
        /// </summary>
        public event BlaiseControlRoutedEventHandler ValueComplete;
        /// <summary>
        /// Raised from the editor action handler when the user confirms input with Done, Next or a
        /// single-line Enter key.
        /// </summary>
        public event EventHandler OnNextField;
        public event EventHandler OnNextPage;
        /// <summary>
        /// Chains to the context-only constructor first, so the editor action handler is always
        /// attached. The initial text is set before TextChanged is subscribed further down, so
        /// loading the value does not run AssignValue or mark the box as changed.
        /// </summary>
        public BlaiseTextBox(Android.Content.Context context, IDataValueObject dataValueObject, IBaseControl baseControl, LayoutModelState state = null) : this(context)
        {
            _dataValueObject = dataValueObject;

            if (dataValueObject is DataField)
            {
                Field = dataValueObject as DataField;
            }

            Text = AndroidConverter.GetText(Value);

            _state = state;

            if (baseControl is IHasAutoEnter)
            {
                _autoEnter = (baseControl as IHasAutoEnter).AutoEnter;
            }
            // Without a state, _localeIdentifier stays null and AssignValue falls back to the
            // thread's current UI culture.
            if (_state != null)
            {
                _localeIdentifier = state.ActiveCultureId;
                if (String.IsNullOrEmpty(_localeIdentifier))
                {
                    _localeIdentifier = CultureInfo.CurrentUICulture.Name;
                }
            }

            // Each box gets its own measured control, linked back to this view and to the base
            // control's layout settings.
            _measuredControl = new MeasuredControl();
            (_measuredControl as IPoolable).SetBaseControl(baseControl);
            _measuredControl.View = this;

            if (_dataValueObject != null)
            {
                // Text changes the data value from elsewhere are pushed into the box through
                // DataValue_Changed.
                _dataValueObject.DataValue.Changed += DataValue_Changed;
            }
            TextChanged += BlaiseTextBox_TextChanged;

            if (_dataValueObject != null)
            {
                // For example, a String type with MaxLength 20 gives 20, a Date gives 6, and a
                // String without a limit gives int.MaxValue, so auto-enter can never fire for it.
                _maxLength = GetMaxLength(_dataValueObject.ValueType) ?? int.MaxValue;
            }
            // Filters are set after the initial text, so they cannot reject the loaded value.
            SetInputFilters();

            if (baseControl is IHasWatermark)
            {
                Hint = (baseControl as IHasWatermark).Watermark;
                PlaceHolderText = Hint;
                PlaceHolderFont = AndroidConverter.ConvertTypeface((baseControl as IHasWatermark).WatermarkFont);
                PlaceHolderTextColor = AndroidConverter.ConvertColor((baseControl as IHasWatermark).WatermarkFont.Color);
            }

            // An off-route field is shown but can neither be edited nor take focus.
            if (_dataValueObject is DataField)
            {
                if ((_dataValueObject as DataField).RouteStatus == RouteStatus.OffRoute)
                {
                    Enabled = false;
                    Focusable = false;
                }
            }

            if (baseControl is IHasAutoEnter)
            {
                _autoEnter = (baseControl as IHasAutoEnter).AutoEnter;
            }

            // Integer and Fixed get signed digits without a decimal separator, Real gets signed
            // digits with one, and every other type gets a plain text keyboard without
            // suggestions.
            switch (dataValueObject.DataValue.DataType)
            {
                case DataType.Integer:
                case DataType.Fixed:
                    KeyListener = DigitsKeyListener.GetInstance(true, false);
                    InputType = (Android.Text.InputTypes)(Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagSigned);
                    break;
                case DataType.Real:
                    KeyListener = DigitsKeyListener.GetInstance(true, true);
                    InputType = (Android.Text.InputTypes)(Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal | Android.Text.InputTypes.NumberFlagSigned);
                    break;
                default:
                    KeyListener = TextKeyListener.Instance;
                    InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagNoSuggestions;
                    break;
            }

            // Right-to-left states align the text to the right and cut long text off at the end;
            // without a state the text is aligned left.
            if (_state != null)
            {
                if (Util.IsLeftToRight(_state) == true)
                {
                    Gravity = GravityFlags.Left | GravityFlags.Top;
                }
                else
                {
                    Gravity = GravityFlags.Right | GravityFlags.Top;
                    Ellipsize = TextUtils.TruncateAt.End;
                }
            }
            else
            {
                Gravity = GravityFlags.Left | GravityFlags.Top;
            }

            // Five density-independent units of padding turned into pixels; for example, density 2
            // gives 10 pixels on each side.
            var paddingValue = (int)(5 * Helper.DisplayMetrics.Density);
            SetPadding(paddingValue, paddingValue, paddingValue, paddingValue);

            SetSingleLine();
            // Open-type fields become multi-line. This matches GetTextSize, which makes their
            // height five times the text height, and the editor action handler, which lets Enter
            // insert a line break.
            if (dataValueObject is DataField && (dataValueObject as DataField).HasOpenType)
            {
                this.InputType = this.InputType | Android.Text.InputTypes.TextFlagMultiLine;
                this.SetSingleLine(false);
            }
            // The password variation is added only when the base control supplies a non-empty
            // password character.
            if (baseControl is IHasPasswordChar && !string.IsNullOrEmpty((baseControl as IHasPasswordChar).PasswordChar))
            {
                this.InputType = this.InputType | Android.Text.InputTypes.TextVariationPassword;
            }
        }

        /// <summary>
        /// Every instance starts single-line and listens for editor actions such as the keyboard's
        /// Done key.
        /// </summary>
        public BlaiseTextBox (Android.Content.Context context) : base (context)
        {
            this.SetSingleLine(true);
            this.EditorAction += BlaiseTextBox_EditorAction;
        }

        public IDataValueObject DataValueObject
        {
            get
            {
                return _dataValueObject;
            }
        }

        /// <summary>
        /// Writes the box text into Value after turning it from client format into standard format.
        /// For Datetime and Time the text must first parse as a date or time in the box's culture,
        /// so a partly typed date such as "12/0" leaves Value unchanged. Any exception is swallowed
        /// and the value keeps its previous content.
        /// </summary>
        protected void AssignValue()
        {
            try
            {
                switch (_dataValueObject.ValueType.DataType)
                {
                    case DataType.Datetime:
                        DateTime absTime;
                        try
                        {
                            CultureInfo culture = null;
                            if (String.IsNullOrEmpty(_localeIdentifier) == false)
                            {
                                // GetCultureInfo throws for an unknown culture name; the catch
                                // below then skips the assignment.
                                culture = CultureInfo.GetCultureInfo(_localeIdentifier);
                            }
                            if (culture == null)
                            {
                                culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                            }

                            if (DateTime.TryParse(Text, culture.DateTimeFormat, DateTimeStyles.NoCurrentDateDefault, out absTime))
                            {
                                Value.Assign(ConvertClientTextToStandard(Text));
                            }
                        } catch (Exception ex) {}
                        break;
                    case DataType.Time:
                        DateTime dateTime;
                        try
                        {
                            CultureInfo culture = null;
                            if (String.IsNullOrEmpty(_localeIdentifier) == false)
                            {
                                culture = CultureInfo.GetCultureInfo(_localeIdentifier);
                            }
                            if (culture == null)
                            {
                                culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                            }

                            if (DateTime.TryParse(Text, culture.DateTimeFormat, DateTimeStyles.NoCurrentDateDefault, out dateTime))
                            {
                                Value.Assign(ConvertClientTextToStandard(Text));
                            }
                        } catch (Exception ex) {}
                        break;
                    default:
                        Value.Assign(ConvertClientTextToStandard(Text));
                        break;
                }
            }
            catch {}
        }

        /// <summary>
        /// When focus is lost, the current text is assigned to Value in standard format, and any
        /// failure is ignored.
        /// </summary>
        void BlaiseTextBox_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e != null && e.HasFocus == false)
            {
                try
                {
                    Value.Assign(ConvertClientTextToStandard(Text));
                }
                catch {}
            }
        }

        /// <summary>
        /// Turns an OptionalInteger into an int?, with null when it has no value.
        /// </summary>
        static int? Convert(OptionalInteger value)
        {
            if (value.HasValue) 
            {
                return value.Value;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Only number limits give a length: the length of the value's string form, so 1000 gives 4
        /// and -50 gives 3 because the sign counts. Every other kind returns null.
        /// </summary>
        static int? GetMaxLength(IRangeLimit limit)
        {
            switch (limit.Kind)
            {
                case RangeLimitKind.Number:
                    return limit.Value.ToString().Length;
            }
            return null;
        }

        /// <summary>
        /// For Real and Fixed, an explicit MaxLength wins. Otherwise, with ranges, the longer of
        /// the printed minimum and maximum is used, so -50 to 1000 gives max(3, 4) = 4. Everything
        /// else falls back to 18. Datetime and Time allow 10 characters and Date allows 6.
        /// </summary>
        static int? GetMaxLength(ValueType valueType)
        {
            switch (valueType.DataType)
            {
                case DataType.String:
                    if ((valueType as IStringType).MaxLength != null)
                    {
                        return (valueType as IStringType).MaxLength;
                    }
                    return int.MaxValue;

                case DataType.Real:
                case DataType.Fixed:
                    INumberType number = valueType as INumberType;
                    if (number.MaxLength != null)
                    {
                        return (valueType as INumberType).MaxLength;
                    }
                    else if (number.Ranges.Count > 0)
                    {
                        int? minLength = GetMaxLength(number.MinValue);
                        int? maxLength = GetMaxLength(number.MaxValue);
                        if (minLength != null && maxLength != null)
                        {
                            return Math.Max(minLength.Value, maxLength.Value);
                        }
                    }
                    return 18;
                case DataType.Datetime:
                    return 10;
                case DataType.Time:
                    return 10;
                case DataType.Date:
                    return 6;
                default:
                    return 18;
            }
        }

        /// <summary>
        /// Unsubscribes from the data value, so a disposed view no longer receives its change
        /// events or keeps its handler attached. It also drops the OnNextField subscribers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_background != null)
            {
                _background.Dispose();
            }
            if (_dataValueObject != null)
            {
                _dataValueObject.DataValue.Changed -= DataValue_Changed;
                _dataValueObject = null;
            }
            OnNextField = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lets a pooled box be reused for another base control by re-pointing its measured
        /// control.
        /// </summary>
        public void SetBaseControl(IBaseControl baseControl)
        {
            (_measuredControl as IPoolable).SetBaseControl(baseControl);
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Because it is declared new, this pool logic runs only for calls through a BlaiseTextBox
        /// reference; a call through a base-class reference goes straight to the base Dispose. A
        /// disposed pool or no pool means the box is really disposed.
        /// </summary>
        public new void Dispose()
        {
            if (_pool != null)
            {
                if (_pool.IsDisposed == true)
                {
                    base.Dispose();
                    return;
                }
                _pool.Release(this);
                return;
            }
            base.Dispose();
        }

        public Typeface PlaceHolderFont
        {
            get
            {
                return _placeHolderFont;
            }
            set
            {
            _placeHolderFont = value;
            }
        }

        public bool AutoEnter
        {
            get
            {
                return _autoEnter;
            }
        }

        #region IBlaiseControl methods
        /// <summary>
        /// A parameterless overload next to Android's OnTouchEvent(MotionEvent); it always reports
        /// true and does not change touch handling.
        /// </summary>
        public bool OnTouchEvent()
        {
            return true;
        }

        #endregion // IBlaiseControl methods

        public Android.Graphics.Color PlaceHolderTextColor
        {
            get
            {
                return _placeHolderTextColor;
            }
            set
            {
                _placeHolderTextColor = value;
            }
        }

        public string PlaceHolderText
        {
            get
            {
                return _placeHolderText;
            }
            set
            {
                _placeHolderText = value;
            }
        }

        /// <summary>
        /// Copies the box's input type into the keyboard settings and asks for a Done action
        /// without the full-screen extract editor, so the soft keyboard shows a Done key that
        /// BlaiseTextBox_EditorAction receives.
        /// </summary>
        public override Android.Views.InputMethods.IInputConnection OnCreateInputConnection(Android.Views.InputMethods.EditorInfo outAttrs) 
        {
            Android.Views.InputMethods.IInputConnection connection = base.OnCreateInputConnection(outAttrs);
            outAttrs.InputType = InputType;
            outAttrs.ImeOptions = (Android.Views.InputMethods.ImeFlags)Android.Views.InputMethods.ImeAction.Done | Android.Views.InputMethods.ImeFlags.NoExtractUi;
            return connection;
        }

        /// <summary>
        /// Sorts editor actions into three cases. Soft-keyboard actions arrive without a key event,
        /// and only Done and Next go on. A hardware Enter arrives as ImeNull with a key event: its
        /// key-up is consumed, and its key-down goes on only for single-line boxes, so multi-line
        /// boxes keep the line break. Any other action carrying a key event is left unhandled.
        /// </summary>
        private void BlaiseTextBox_EditorAction (object sender, TextView.EditorActionEventArgs e)
        {
            if (e.Event == null)
            {
                if (e.ActionId != Android.Views.InputMethods.ImeAction.Done && e.ActionId != Android.Views.InputMethods.ImeAction.Next)
                {
                    e.Handled = false;
                    return;
                }
            }
            else if (e.ActionId == Android.Views.InputMethods.ImeAction.ImeNull)
            {
                if (e.Event.Action == KeyEventActions.Down)
                {
                    if (InputType.HasFlag(Android.Text.InputTypes.TextFlagMultiLine))
                    {
                        e.Handled = false;
                        return;
                    }
                } else {
                    e.Handled = true;
                    return;
                }
            } else {
                e.Handled = false;
                return;
            }

            // Reached only for Done, Next or a single-line Enter key-down. It moves on to the next
            // field when anyone listens.
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Done || e.ActionId == Android.Views.InputMethods.ImeAction.Next || e.ActionId == Android.Views.InputMethods.ImeAction.ImeNull)
            {
                if (OnNextField != null) {
                    OnNextField(this, new EventArgs());
                    return;
                }
            }            
        }

        /// <summary>
        /// Chooses input filters from the value type. Integer, Datetime and Time get none; only the
        /// key listener limits them. String gets a length filter when it has a MaxLength. Fixed and
        /// Real get a min/max decimal filter built from the type's ranges, its own bounds, or wide
        /// fixed bounds, in that order. Real also passes the current UI culture and Fixed passes
        /// null. Other types keep their current filters.
        /// </summary>
        private void SetInputFilters()
        {
            if (_dataValueObject != null)
            {
                switch (_dataValueObject.ValueType.DataType)
                {
                    case DataType.Integer:
                    case DataType.Datetime:
                    case DataType.Time:
                        break;

                    case DataType.String:
                        if ((_dataValueObject.ValueType as IStringType).MaxLength != null)
                        {
                            InputFilterLengthFilter filter = new InputFilterLengthFilter((_dataValueObject.ValueType as IStringType).MaxLength.Value);
                            SetFilters(FilterWrapper.ToArray(filter));
                        }
                        break;

                    case DataType.Fixed:
                        INumberType fixedNumber = _dataValueObject.ValueType as INumberType;
                        if (fixedNumber.Ranges.Count > 0)
                        {
                            foreach (var range in fixedNumber.Ranges)
                            {
                                MinMaxDecimalInputFilter filter = new MinMaxDecimalInputFilter(range.MinValue.Value, range.MaxValue.Value, null, fixedNumber);
                                SetFilters(FilterWrapper.ToArray(filter));
                            }
                        }
                        else if (fixedNumber.MaxLength != null)
                        {
                            MinMaxDecimalInputFilter filter = new MinMaxDecimalInputFilter(fixedNumber.MinValue.Value, fixedNumber.MaxValue.Value, null, fixedNumber);
                            SetFilters(FilterWrapper.ToArray(filter));
                        }
                        else
                        {
                            MinMaxDecimalInputFilter filter = new MinMaxDecimalInputFilter(-99999999999999999m, 999999999999999999m, null, fixedNumber);
                            SetFilters(FilterWrapper.ToArray(filter));
                        }
                        break;

                    case DataType.Real:
                        IRealType realNumber = _dataValueObject.ValueType as IRealType;
                        if (realNumber.Ranges.Count > 0)
                        {
                            foreach (var range in realNumber.Ranges)
                            {
                                MinMaxDecimalInputFilter filter = new MinMaxDecimalInputFilter(range.MinValue.Value, range.MaxValue.Value, CultureInfo.CurrentUICulture, realNumber);
                                SetFilters(FilterWrapper.ToArray(filter));
                            }
                        }
                        else if (realNumber.MaxLength != null)
                        {
                            MinMaxDecimalInputFilter filter = new MinMaxDecimalInputFilter(realNumber.MinValue.Value, realNumber.MaxValue.Value, CultureInfo.CurrentUICulture, realNumber);
                            SetFilters(FilterWrapper.ToArray(filter));
                        }
                        else
                        {
                            MinMaxDecimalInputFilter filter = new MinMaxDecimalInputFilter(-99999999999999999m, 999999999999999999m, CultureInfo.CurrentUICulture, realNumber);
                            SetFilters(FilterWrapper.ToArray(filter));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Tagging the change as Data makes BlaiseTextBox_TextChanged skip this write, so reloading
        /// the text does not assign it back or mark the box as changed.
        /// </summary>
        public void SyncTextWithDataValueObject()
        {
            _change = ChangeOrigine.Data;
            SetFilters(new InputFilter[0]);     // remove filters before setting text otherwise they may disallow e.g. 0, blank
            Text = AndroidConverter.GetText(_dataValueObject.DataValue);
            SetInputFilters();
            _change = ChangeOrigine.None;
        }

        /// <summary>
        /// A change tagged User came from this box's own AssignValue, so the text already matches
        /// and is left alone. Any other change rewrites the text under the Data tag.
        /// </summary>
        private void DataValue_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_change == ChangeOrigine.User)
            {
                return;
            }

            _change = ChangeOrigine.Data;
            this.Text = AndroidConverter.GetText(_dataValueObject.DataValue);
            _change = ChangeOrigine.None;
        }

		/// <summary>
		/// Lets outside code tag a change, for example to make a coming text write count as data
		/// rather than user input.
		/// </summary>
		public ChangeOrigine ChangeOrigine
		{
			get
			{
				return _change;
			}
			set
			{
				_change = value;
			}
		}

        /// <summary>
        /// Handles user edits. AnswerStatus is set from whether the text is empty, the text is
        /// assigned when ShouldChangeTextValue allows it, and with auto-enter ValueComplete is
        /// raised at full length. For example, a Date box with auto-enter fires after its 6th
        /// character. The User tag stops DataValue_Changed from rewriting the text while it is
        /// being assigned. The tag is reset to None afterwards, not to its earlier value.
        /// </summary>
        protected virtual void BlaiseTextBox_TextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            if (_change == ChangeOrigine.Data)
            {
                return;
            }
          
            _change = ChangeOrigine.User;

            if (!String.IsNullOrEmpty(this.Text))
            {
                Value.AnswerStatus = AnswerStatus.Response;
            }
            else
            {
                Value.AnswerStatus = AnswerStatus.Empty;
            }
			
            if (ShouldChangeTextValue())
            {
                AssignValue();
                if (_autoEnter && !string.IsNullOrEmpty(this.Text) && this.Text.Length == _maxLength)
                {
                    RaiseValueComplete(new BlaiseControlRoutedEventArgs (-1, Field != null ? Field.Name : null, this));
                }
            }

            _changed = true;
            _change = ChangeOrigine.None;
        }

        protected void RaiseValueComplete(BlaiseControlRoutedEventArgs e)
        {
            if (ValueComplete != null)
                ValueComplete(this, e);
        }

        /// <summary>
        /// Hook for subclasses: returning false still updates AnswerStatus and Changed but skips
        /// assigning the text and auto-enter.
        /// </summary>
        virtual protected bool ShouldChangeTextValue()
        {
            return true;
        }

        [Localizable(false), DefaultValue(null)]
        public IDataValue Value
        {
            // Null when no data value object is bound.
            get
            {
                if (_dataValueObject != null)
                {
                    return _dataValueObject.DataValue;
                }
                return null;
            }
        }

        /// <summary>
        /// The conversion uses Value, so its type decides how the client text is read.
        /// </summary>
        protected string ConvertClientTextToStandard(string clientFormattedText)
        {
            return AndroidConverter.ConvertClientTextToStandard(Value, clientFormattedText);
        }

        public DataField Field
        {
            get
            {
                return _field;
            }
            // Setting a non-null field reloads Text from Value, which raises TextChanged; callers
            // that must not write back tag the change as Data first, as the DataObject setter
            // does.
            internal set
            {
                _field = value;
                if (value != null)
                {
                    Text = AndroidConverter.GetText(Value);
                }
            }
        }

        public DataKind DataKind
        {
            get
            {
                return DataKind.Field;
            }
        }

        public bool Changed
        {
            get
            {
                return _changed;
            }
        }

        public void ClearChanged()
        {
            _changed = false;
        }

        /// <summary>
        /// Tags the change as Data while Field reloads the text, so that reload is not taken as
        /// user input. It restores the earlier tag afterwards rather than None.
        /// </summary>
        public IDataObject DataObject
        {
            set
            {
                ChangeOrigine previousChange = _change;
                _change = ChangeOrigine.Data;
                Field = value as DataField;
                _change = previousChange;
            }
        }

        public IMeasuredControl MeasuredControl
        {
            get
            {
                return _measuredControl;
            }
            // The value goes through a cast to MeasuredControl, so any other IMeasuredControl
            // implementation leaves the field null.
            set
            {
                _measuredControl = null;
                _measuredControl = value as MeasuredControl;
            }
        }

        public virtual void CreateView()
        {
            Helper.CreateView(_measuredControl);
        }

        public virtual void RefreshView()
        {
            Helper.RefreshView(_measuredControl);
        }

        /// <summary>
        /// The size is computed by ControlMeasurement, which calls back into this box's size
        /// members.
        /// </summary>
        public SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            return ControlMeasurement.CalculateSize(this, availableWidth, availableHeight);
        }

        /// <summary>
        /// Taken from the base control when it has a font, otherwise null.
        /// </summary>
        public FontInfo Font
        {
            get
            {
                if (_measuredControl.BaseControl is PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFont)
                {
                    return (_measuredControl.BaseControl as PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasFont).Font;
                }
                return null;
            }
        }

        /// <summary>
        /// A text box holds plain text, never inline media.
        /// </summary>
        public bool ContainsImages
        {
            get { return false; }
        }

        /// <summary>
        /// Null unless the base control has a watermark.
        /// </summary>
        public FontInfo WatermarkFont
        {
            get
            {
                if (_measuredControl.BaseControl is IHasWatermark)
                {
                    return (_measuredControl.BaseControl as IHasWatermark).WatermarkFont;
                }
                return null;
            }
        }

        /// <summary>
        /// Measures text for layout. Open-type fields are five lines high. A defined text margin
        /// with a positive side is added in density-independent units and also applied to the box
        /// as padding in pixels, rounded with +0.5, so this call changes the padding. The compound
        /// padding, read after that, is then added in density-independent units. For example, at
        /// density 2 a 20-unit-high text with 20 pixels of compound padding top and bottom gives 20
        /// + 10 + 0.5 = 30.5.
        /// </summary>
        public SizeF GetTextSize(string s, FontInfo fontInfo)
        {
            var size = AndroidConverter.CalculateTextSize(s, fontInfo);

            if (_dataValueObject is DataField && (_dataValueObject as DataField).HasOpenType)
            {
                size.Height = size.Height * 5;
            }

            float calculatedHeight = size.Height;

            IMeasuredControl measuredControl = (this as IHasMeasuredControl).MeasuredControl;
            Thickness textMargin = null;
            if (measuredControl.BaseControl is IHasTextMarginDefined)
            {
                if ((measuredControl.BaseControl as IHasTextMarginDefined).TextMarginDefined(out textMargin))
                {
                    if ((textMargin != null && textMargin.Left > 0) || textMargin.Top > 0 || textMargin.Right > 0 || textMargin.Bottom > 0)
                    {
                        size.Height = size.Height + (textMargin.Top + textMargin.Bottom) / Helper.DisplayMetrics.Density;
                        size.Width = size.Width + (textMargin.Left + textMargin.Right) / Helper.DisplayMetrics.Density;

                        SetPadding(System.Convert.ToInt32(textMargin.Left * Helper.DisplayMetrics.Density + 0.5f), //left
                            System.Convert.ToInt32(textMargin.Top * Helper.DisplayMetrics.Density + 0.5f), //top
                            System.Convert.ToInt32(textMargin.Right * Helper.DisplayMetrics.Density + 0.5f), //right
                            System.Convert.ToInt32(textMargin.Bottom * Helper.DisplayMetrics.Density + 0.5f));  //bottom
                    }
                }
            }

            calculatedHeight = size.Height + (this.CompoundPaddingTop + this.CompoundPaddingBottom) / Helper.DisplayMetrics.Density;
            size.Height = calculatedHeight + 0.5f;
            size.Width += (this.CompoundPaddingLeft + this.CompoundPaddingRight) / Helper.DisplayMetrics.Density + 0.5f;

            return size;
        }

        public bool CalculatesControlDimensions
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Takes the text margins away from the available space, clamped at zero, measures inside
        /// what is left, then adds the margins back to the result. For example, 100 wide with left
        /// and right margins of 5 wraps at 90 and reports the measured width plus 10. Text margins
        /// from the base control win over the measured control's own.
        /// </summary>
        public SizeF CalculateDimensions(string s, float availableWidth, float availableHeight, bool multiLine = false, FontInfo fontInfo = null)
        {
            SizeF size = new SizeF();

            Java.Lang.ICharSequence textFormatted = this.TextFormatted;

            IMeasuredControl measuredControl = (this as IHasMeasuredControl).MeasuredControl;
            Thickness newTextMargin = null;
            if (measuredControl.BaseControl is IHasTextMarginDefined)
            {
                if ((measuredControl.BaseControl as IHasTextMarginDefined).TextMarginDefined(out newTextMargin))
                {
                    availableWidth = availableWidth - newTextMargin.Left - newTextMargin.Right;
                    availableWidth = Math.Max(availableWidth, 0);
                    availableHeight = availableHeight - newTextMargin.Top - newTextMargin.Bottom;
                } else
                {
                    availableWidth = Math.Max(availableWidth, 0);
                }
                availableHeight = Math.Max(availableHeight, 0);
            } else if (measuredControl.TextMargin != null)
            {
                availableWidth = availableWidth - measuredControl.TextMargin.Left - measuredControl.TextMargin.Right;
                availableWidth = Math.Max(availableWidth, 0);
                availableHeight = availableHeight - measuredControl.TextMargin.Top - measuredControl.TextMargin.Bottom;
                availableHeight = Math.Max(availableHeight, 0);
            }

            // if textformatted is already set we don't want to recalculate things
            if (textFormatted != null)
            {
                size = AndroidConverter.CalculateTextSize2(this, fontInfo, availableWidth);
            }
            else
            {
                size = AndroidConverter.CalculateTextSize2(s, fontInfo, availableWidth);
            }

            if (newTextMargin != null)
            {
                size.Height = size.Height + newTextMargin.Top + newTextMargin.Bottom;
                size.Width = size.Width + newTextMargin.Left + newTextMargin.Right;
            }
            else if (measuredControl.TextMargin != null)
            {
                size.Height = size.Height + measuredControl.TextMargin.Top + measuredControl.TextMargin.Bottom;
                size.Width = size.Width + measuredControl.TextMargin.Left + measuredControl.TextMargin.Right;
            }

            return size;
        }

        public IDataValueObject GetDataValueObject()
        {
            return _dataValueObject;
        }

        public float MinimalNativeWidth
        {
            get
            {
                // The text size turned from pixels into density-independent units; for example, 32
                // pixels at density 2 gives 16.
                return System.Convert.ToSingle(TextSize / Helper.DisplayMetrics.Density);
            }
        }

        public float MinimalNativeHeight
        {
            get
            {
                // Uses the same text-size value as the minimal width, so the minimum is square.
                return System.Convert.ToSingle(TextSize / Helper.DisplayMetrics.Density);
            }
        }

        public int DefaultTextLength
        {
            get
            {
                return 10;
            }
        }

        public float AddToCalculatedHeight
        {
            get
            {
                // Five pixels in density-independent units, divided as floating point; density 2
                // gives 2.5.
                return System.Convert.ToSingle(5 / Helper.DisplayMetrics.Density);
            }
        }

        public float AddToCalculatedWidth
        {
            get
            {
                // Thirty pixels in density-independent units; density 2 gives 15.
                return System.Convert.ToSingle(30 / Helper.DisplayMetrics.Density);
            }
        }

        public ICalculatesTextSize CalculatesTextSize
        {
            get
            {
                return this;
            }
        }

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
                return this;
            }
        }

        public IHasSizeConstraints HasSizeConstraints
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Null unless a subclass implements IContainsRichText, because this class does not list
        /// that interface.
        /// </summary>
        public IContainsRichText ContainsRichText
        {
            get
            {
                return this as IContainsRichText;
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
