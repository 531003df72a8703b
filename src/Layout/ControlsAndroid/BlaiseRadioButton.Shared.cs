/*
 * Provides the shared base for radio-button input controls bound to a data field. The constructor
 * stores the field, wraps the widget in a MeasuredControl built from the layout's base control,
 * copies the AutoEnter setting and turns every Click into a GotFocus notification. Layout code
 * reads sizes through GetIntrinsicSize, which combines the measured control's width and height
 * units with native Android measurement. Creating and refreshing the view are handed to Helper
 * with the same measured control. Subclasses write the protected field and change flag, which
 * Field, Value, Changed and ClearChanged expose.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using EventHandler = System.EventHandler;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public abstract class BlaiseRadioButton : RadioButton, IBlaiseInputControl, IBindToDataObject, IHasMeasuredControl, ICalculatesSize
    {
        #region Fields

        /// <summary>
        /// Bound data field, replaced through the DataObject setter; while it is null, Value
        /// returns null.
        /// </summary>
        protected DataField _field;
        protected GradientDrawable _background;
        protected MeasuredControl _measuredControl;

        private Drawable _checkedDrawable;
        private Drawable _uncheckedDrawable;
        /// <summary>
        /// Set by subclasses when the user edits the value, and stays true until ClearChanged
        /// resets it.
        /// </summary>
        protected bool _changed;
        /// <summary>
        /// Copied from the base control only when it implements IHasAutoEnter, otherwise left
        /// false.
        /// </summary>
        protected bool _autoEnter;
        #endregion

        public event EventHandler GotFocus;
        public event BlaiseControlRoutedEventHandler ValueComplete;

        #region Constructors

        public BlaiseRadioButton(Context context, DataField field, IBaseControl baseControl)
            : base(context)
        {
            _field = field;
            _measuredControl = new MeasuredControl(this, baseControl);

            // Clicks are the only source of GotFocus here, so a tap on the button is reported to
            // listeners as the control receiving focus.
            Click += HandleClick;

            if (baseControl is IHasAutoEnter)
            {
                _autoEnter = (baseControl as IHasAutoEnter).AutoEnter;
            }
        }

        /// <summary>
        /// Used by the Android runtime to wrap an existing Java object, and it leaves the field and
        /// measured control unset.
        /// </summary>
        public BlaiseRadioButton(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }

        #endregion

        private void HandleClick(object sender, EventArgs e)
        {
            if (GotFocus != null)
            {
                GotFocus(this, EventArgs.Empty);
            }
        }

        #region Properties

        public bool AutoEnter
        {
            get
            {
                return _autoEnter;
            }
        }
        public DataField Field { get { return _field; } }                
        
        public bool Changed { get { return _changed; } }
        public void ClearChanged()
        {
            _changed = false;
        }

        #endregion

        #region IBindToDataObject

        public virtual DataKind DataKind { get { return DataKind.Field; } }

        public virtual IDataObject DataObject
        {
            // The cast yields null for any object that is not a DataField, which in turn makes
            // Value return null.
            set { _field = value as DataField; }
        }

        [LocalizableAttribute(false)]
        [DefaultValueAttribute(null)]
        public Data.DataValues.IDataValue Value
        {
            get { return Field == null ? null : Field.DataValue; }
        }

        #endregion

        #region IHasMeasuredControl

        public IMeasuredControl MeasuredControl
        {
            get
            {
                return _measuredControl;
            }
            set
            {
                _measuredControl = null;
                _measuredControl = value as MeasuredControl;
            }
        }
        #endregion

        #region IRenderToView

        public void CreateView()
        {
            Helper.CreateView(_measuredControl);
        }
        public virtual void RefreshView()
        {
            Helper.RefreshView(_measuredControl);
        }

        #endregion

        #region ICalculatesSize

        /// <summary>
        /// Each axis is resolved on its own. Auto asks the Android widget to measure itself and
        /// takes the measured size, Pixel uses the fixed value from the measured control, Stretch
        /// takes all the available space, and any other unit leaves 0. For example, a Pixel width
        /// of 120 and a Stretch height with 300 available gives (120, 300).
        /// </summary>
        public SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
        {
            float width = 0;
            float height = 0;
            switch (_measuredControl.Width.UnitType)
            {
                case Runtime.DataContract.Layout.Types.UnitType.Auto:
                    Measure((int)availableWidth, (int)availableHeight);
                    width = Convert.ToSingle(MeasuredWidth);
                    break;
                case Runtime.DataContract.Layout.Types.UnitType.Pixel:
                    width = _measuredControl.Width.Value;
                    break;
                case Runtime.DataContract.Layout.Types.UnitType.Stretch:
                    width = availableWidth;
                    break;
            }
            switch (_measuredControl.Height.UnitType)
            {
                case Runtime.DataContract.Layout.Types.UnitType.Auto:
                    Measure((int)availableWidth, (int)availableHeight);
                    height = Convert.ToSingle(MeasuredHeight);
                    break;
                case Runtime.DataContract.Layout.Types.UnitType.Pixel:
                    height = _measuredControl.Height.Value;
                    break;
                case Runtime.DataContract.Layout.Types.UnitType.Stretch:
                    height = availableHeight;
                    break;
            }
            return new SizeF(width, height);
        }


        #endregion

        #region IHasMeasuredControlComponents

        /// <summary>
        /// Each component getter returns this cast to the interface, which is null unless a
        /// subclass implements it, so callers must test for null.
        /// </summary>
        public ICalculatesTextSize CalculatesTextSize { get { return this as ICalculatesTextSize; } }
        public IHasDataField HasDataField { get { return this as IHasDataField; } }
        public IHasFontInfo HasFontInfo { get { return this as IHasFontInfo; } }
        public IHasSizeConstraints HasSizeConstraints { get { return this as IHasSizeConstraints; } }
        public IContainsRichText ContainsRichText { get { return this as IContainsRichText; } }

        #endregion

        #region IHasGetDataValueObject

        public IHasGetDataValueObject HasGetDataValueObject
        {
            get
            {
                return this as IHasGetDataValueObject;
            }
        }

        #endregion
    }
}
