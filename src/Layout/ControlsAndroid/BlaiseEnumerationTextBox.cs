using System;


using Android.Content;
using Android.Graphics;
using Android.Text;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;

using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// Text box for entering enumeration values.
    /// </summary>
    public class BlaiseEnumerationTextBox : BlaiseTextBox
    {
        /// <summary>
        /// Enumeration boxes pass no layout state to the base text box.
        /// </summary>
        public BlaiseEnumerationTextBox(Android.Content.Context context,
            IDataValueObject dataValueObject, IBaseControl baseControl)
            : base(context, dataValueObject, baseControl, null)
        {
        }

        protected override void BlaiseTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text set from the data side is ignored, so writing a value into the box does not
            // loop back into the data.
            if (_change == ChangeOrigine.Data)
                return;

            _change = ChangeOrigine.User;

            // Set the answer status according to the text entered
            // This has to be done to activate the TAKE command when acknowledging script errors.
            // The generated field is using the ShowAnswerStatus to decide display or not.
            if (!String.IsNullOrEmpty(Text))
            {
                Value.AnswerStatus = AnswerStatus.Response;
            }
            else
            {
                Value.AnswerStatus = AnswerStatus.Empty;
            }

            if (ShouldChangeTextValue())
            {
                try
                {
                    Value.Assign(ConvertClientTextToStandard(Text));

                    // Auto-enter fires only once the text fills the maximum length, for example 2
                    // characters when the maximum length is 2.
                    if (_autoEnter && !string.IsNullOrEmpty(Text))
                        if (Text.Length == _maxLength)
                            RaiseValueComplete(new BlaiseControlRoutedEventArgs(-1, Field != null ? Field.Name : null, this));
                }
                catch
                {
                    // If the text cannot be converted, the value is cleared and marked as not
                    // answered instead of keeping a stale value.
                    Value.Assign(string.Empty);
                    Value.AnswerStatus = AnswerStatus.Empty;
                }
            }

            // The origin is reset last so the next change is classified afresh.
            _changed = true;
            _change = ChangeOrigine.None;

        }
      
    }
}
