/*
 * A text box variant that, on every text change, sets the answer status from whether the text is
 * empty. Then, when ShouldChangeTextValue allows it, it stores the converted text in the data
 * value and can signal completion.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Widget;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class BlaiseSetTextBox : BlaiseTextBox
    {
        public BlaiseSetTextBox(Context context)
            : base(context)
        { }

        public BlaiseSetTextBox(Context context, IDataValueObject dataValueObject, IBaseControl baseControl)
            : base(context, dataValueObject, baseControl, null)
        {

        }

        protected override void BlaiseTextBox_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Changes made while displaying data are ignored; every other change counts as a user
            // edit.
            if (_change == ChangeOrigine.Data) return;
            _change = ChangeOrigine.User;
            if (!string.IsNullOrEmpty(this.Text))
            {
                Value.AnswerStatus = Data.DataValues.AnswerStatus.Response;
            }
            else
            {
                Value.AnswerStatus = Data.DataValues.AnswerStatus.Empty;
            }

            if (ShouldChangeTextValue())
            {
                try
                {
                    Value.Assign( ConvertClientTextToStandard(Text));
                    // With auto-enter on, filling the box to its maximum length raises
                    // ValueComplete: with _maxLength 4, typing the fourth character fires it.
                    if (_autoEnter)
                    {
                        if (!string.IsNullOrEmpty(this.Text) && this.Text.Length == _maxLength)
                        {
                            RaiseValueComplete(new BlaiseControlRoutedEventArgs(-1, _dataValueObject.Name, this));
                        }
                    }
                }
                catch
                {
                    // A failure in conversion or assignment resets the value to an empty string
                    // with Empty status.
                    Value.Assign(string.Empty);
                    Value.AnswerStatus = Data.DataValues.AnswerStatus.Empty;
                }
            }
            // The flag is set even when ShouldChangeTextValue declined the assignment.
            _changed = true;
            _change = ChangeOrigine.None;
        }
    }
}
