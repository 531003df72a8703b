/*
 * Shows a time value in a text box whose behaviour follows the control's time appearance. The
 * Value appearance makes the box tap-only with no key listener, other appearances take typed
 * times, and a DataField whose RouteStatus is Show gets no input type. A tap opens DialogActivity
 * through the shared Helper unless the appearance is Angular. Gaining focus raises GotFocus, and
 * failures in the base text-change handling become range-check errors.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Text.Method;
using Android.Text;
using Android.Text.Format;

using PritaNor.Blaise.Data.DataValues;

using PritaNor.Blaise.Layout.RenderInformation;

using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class BlaiseTimeTextBox : BlaiseTextBox
    {
        /// <summary>
        /// Raised when the box gains focus and, for the Value appearance, on each tap as well.
        /// </summary>
        public event EventHandler GotFocus;

        public BlaiseTimeTextBox(Context context, IDataValueObject dataValueObject, IBaseControl baseControl, LayoutModelState state) :
            base(context, dataValueObject, baseControl, state)
        {
            _state = state;

            if (baseControl is IHasTimeControlAppearance)
            {
                var timeControlAppearance = (baseControl as IHasTimeControlAppearance).Appearance;
                if (timeControlAppearance == TimeControlAppearance.Value)
                {
                    // Turning off focus in touch mode and removing the key listener leave the box
                    // reacting to taps only; OnFocusChanged hides the soft keyboard whenever the
                    // key listener is null.
                    FocusableInTouchMode = false;
                    KeyListener = null;
                }
                else
                {
                    InputType = InputTypes.ClassDatetime | InputTypes.DatetimeVariationTime;
                }
            }

            // This check runs after the appearance check, so for a Show field InputTypes.Null
            // replaces the time input type set above.
            if (dataValueObject is DataField && (dataValueObject as DataField).RouteStatus == RouteStatus.Show)
            {
                InputType = InputTypes.Null;
            }

            this.Click += this_Click;
        }

        void this_Click(object sender, System.EventArgs e)
        {
            if (_measuredControl.BaseControl is IHasTimeControlAppearance)
            {
                if ((_measuredControl.BaseControl as IHasTimeControlAppearance).Appearance
                    == TimeControlAppearance.Angular)
                {
                    // The Angular appearance ends the tap here, so no dialog opens and GotFocus is
                    // not raised.
                    return;
                }

                if ((_measuredControl.BaseControl as IHasTimeControlAppearance).Appearance
                    == TimeControlAppearance.Value
                    && GotFocus != null)
                {
                    GotFocus(this, EventArgs.Empty);
                }
            }

            if (_dataValueObject != null)
            {
                // No extras go on the intent; the value object reaches the dialog only through
                // Helper.DataValueObject, which is set before the activity is started.
                Intent intent = new Intent(Helper.Context, typeof(DialogActivity));
                Helper.DataValueObject = _dataValueObject;
                Helper.Context.StartActivity(intent);
            }
        }

        protected override void OnFocusChanged(bool gainFocus, FocusSearchDirection direction,
           Android.Graphics.Rect previouslyFocusedRect)
        {
            base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);

            if (this.KeyListener == null & gainFocus)
            {
                // A null key listener means typed input is not taken, so the soft keyboard is
                // dismissed when focus arrives.
                var imm = (Android.Views.InputMethods.InputMethodManager)Context.GetSystemService(Android.Content.Context.InputMethodService);
                imm?.HideSoftInputFromInputMethod(this.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
            }
            if (gainFocus && GotFocus != null)
            {
                GotFocus(this, EventArgs.Empty);
            }
        }

        protected override void BlaiseTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Any exception from the base handler is swallowed; for a DataField it is recorded
                // as a RangeCheck error, and for other value objects it is dropped.
                base.BlaiseTextBox_TextChanged(sender, e);
            }
            catch
            {
                if (_dataValueObject is DataField)
                {
                    (_dataValueObject as DataField).Errors.Add(new Error { ErrorKind = ErrorKind.RangeCheck });
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
