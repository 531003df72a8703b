/*
 * Date text box whose behaviour follows the date appearance of its base control. With DropDown
 * appearance the constructor removes touch focus and the key listener, so the field takes no
 * typing and hides the soft keyboard when it gains focus. Other appearances get the date input
 * type. A click returns at once for Text appearance; otherwise it starts DialogActivity after
 * storing the data value object on Helper, and DropDown first raises GotFocus. Any exception from
 * the base text-changed handler is recorded as a range check error on the data field.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class BlaiseDateTextBox : BlaiseTextBox
    {
        public event EventHandler GotFocus;
  
        public BlaiseDateTextBox(Android.Content.Context context, IDataValueObject dataValueObject,
            IBaseControl baseControl, LayoutModelState state)
            : base(context, dataValueObject, baseControl, state)
        {

            if (baseControl is IHasDateControlAppearance)
            {
                DateControlAppearance appearance = (baseControl as IHasDateControlAppearance).Appearance;

                if (appearance == DateControlAppearance.DropDown)
                {
                    this.FocusableInTouchMode = false;
                    // With no key listener the field cannot be typed into, and OnFocusChanged
                    // treats a null KeyListener as the cue to hide the keyboard.
                    this.KeyListener = null;
                    
                }
                else
                {
                    InputType = Android.Text.InputTypes.ClassDatetime | Android.Text.InputTypes.DatetimeVariationDate;
                }

            }
            _state = state;

            // Set the render mode on the text box to read-only if annotating
            if (dataValueObject is DataField && (dataValueObject as DataField).RouteStatus == Data.DataValues.RouteStatus.Show)
            {
                // A field whose route status is Show gets a null input type, which replaces the
                // date input type chosen above.
                InputType = Android.Text.InputTypes.Null;
            }
            
            // Every click goes through this_Click, whatever the appearance.
            Click += new EventHandler(this_Click);
        }

       
        protected override void OnFocusChanged(bool gainFocus, [Android.Runtime.GeneratedEnumAttribute] FocusSearchDirection direction, Android.Graphics.Rect previouslyFocusedRect)
        {
            base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);

            // The constructor clears KeyListener in the DropDown case; when it is null, gaining
            // focus hides the soft keyboard if the input method service is available.
            if ((KeyListener == null) && (gainFocus))
            {
                InputMethodManager manager = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
                if (manager != null)
                    manager.HideSoftInputFromInputMethod(this.WindowToken, HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// Text appearance stops here. DropDown raises GotFocus and then falls through, as does any
        /// other appearance or a base control without one, to open the dialog when a data value
        /// object is bound.
        /// </summary>
        private void this_Click(object sender, EventArgs e)
        {
            if (_measuredControl.BaseControl is IHasDateControlAppearance)
            {
                DateControlAppearance appearance = (_measuredControl.BaseControl as IHasDateControlAppearance).Appearance;

                if (appearance == DateControlAppearance.Text)
                {
                    return;
                }
                else if (appearance == DateControlAppearance.DropDown)
                {
                    if (GotFocus != null)
                    {
                        GotFocus(this, EventArgs.Empty);
                    }
                }
            }

            if (_dataValueObject != null)
            {
                // The intent carries no extras; the data value object is placed on Helper before
                // the activity starts.
                Intent dateDropDown = new Intent(Helper.Context, typeof(DialogActivity));
                Helper.DataValueObject = _dataValueObject;
                Helper.Context.StartActivity(dateDropDown);
            }
        }

        protected override void BlaiseTextBox_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Any exception from the base handler is caught. For a DataField it becomes a
            // RangeCheck error; for other bound objects it is dropped.
            try
            {
                base.BlaiseTextBox_TextChanged(sender, e);
            }
            catch
            {
                if (_dataValueObject is DataField)
                {
                    (_dataValueObject as DataField).Errors.Add(new Error() { ErrorKind = ErrorKind.RangeCheck });
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
