/*
 * Wraps the platform date picker as a data-entry input control bound to one field. A date-change
 * callback sets a changed flag, which callers read through Changed and reset with ClearChanged.
 * The field given at construction comes back unchanged through Field, and the control reports
 * Field as its data kind.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Shared.App;



using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.ControlsAndroid;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout;
using Android.Text;
using Android.Text.Method;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// Date picker input control. AutoEnter is always false here, and Changed stays set until
    /// ClearChanged resets it.
    /// </summary>
    public class BlaiseDatePicker : DatePicker, DatePicker.IOnDateChangedListener, IBlaiseInputControl
    {
        private DataField _field;           // Field this control is rendering
        /// <summary>
        /// Protected, so derived pickers can set or read the flag as well as OnDateChanged.
        /// </summary>
        protected Boolean _changed;
        private Boolean _autoEnter = false;
        public event BlaiseControlRoutedEventHandler ValueComplete;

        public BlaiseDatePicker(Context context, DataField field)
            : base(context)
        {
            // Nothing in this class dereferences the field, so a null passed here simply comes
            // back from Field.
            _field = field;
        }

        /// <summary>
        /// A date picked marks the control changed.
        /// </summary>
        public void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The year, month and day arguments are not stored; the date itself stays in the
            // picker.
            _changed = true;
        }

        public DataKind DataKind { get { return DataKind.Field; } }

        public Boolean AutoEnter { get { return _autoEnter; } }
        public DataField Field { get { return _field; } }
        public bool Changed { get { return _changed; } }

        public void ClearChanged()
        {
            _changed = false;
        }
    }
}
