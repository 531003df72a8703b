/*
 * Keeps a radio button's checked state in step with whether its data field holds a response, in
 * both directions. The constructor shows the current value, then subscribes to the value's Changed
 * event and the button's CheckedChange. The _change flag records which side started an update, so
 * each handler ignores the echo of the other.
 */
using Android.Content;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using System;
using System.ComponentModel;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class BlaiseResponseRadioButton : BlaiseRadioButton
    {
        #region Fields
        /// <summary>
        /// None between updates; it is set to User or Data only for the duration of one handler.
        /// </summary>
        protected ChangeOrigine _change;

        #endregion

        #region Constructors

        public BlaiseResponseRadioButton(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }

        public BlaiseResponseRadioButton(Context context, DataField field, IBaseControl baseControl)
            : base(context, field, baseControl)
        {
            DataObject = field;
            DisplayValue();

            field.DataValue.Changed += DataValue_Changed;
            CheckedChange += ResponseRadioButton_CheckedChange;
        }
        #endregion

        private void ResponseRadioButton_CheckedChange(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
        {
            // Returns when the check came from DisplayValue, so showing a data change is not
            // written back as a user edit.
            if (_change == ChangeOrigine.Data) return;
            _change = ChangeOrigine.User;
            SetDataValue(e.IsChecked);
            _changed = true;
            _change = ChangeOrigine.None;
        }

        private void DataValue_Changed(object sender, PropertyChangedEventArgs e)
        {
            // If the write in SetDataValue raises Changed, the User flag makes this return instead
            // of redisplaying in the middle of the edit.
            if (_change == ChangeOrigine.User) return;
            _change = ChangeOrigine.Data;
            DisplayValue();
            _change = ChangeOrigine.None;
        }

        private void DisplayValue()
        {
            this.Checked = Value.AnswerStatus == AnswerStatus.Response;
        }

        private void SetDataValue(bool isChecked)
        {
            // Checking clears a value whose status is Empty, and unchecking clears one holding a
            // response. Any other combination of status and checked state leaves the value
            // untouched.
            if (Value == null) return;
            if (isChecked)
            {
                if (Value.AnswerStatus == AnswerStatus.Empty)
                {
                    Value.Clear();
                }
            }
            else
            {
                if (Value.AnswerStatus == AnswerStatus.Response)
                {
                    Value.Clear();
                }
            }
        }

        public override IDataObject DataObject
        {
            set
            {
                base.DataObject = value;
            }
        }
    }
}
