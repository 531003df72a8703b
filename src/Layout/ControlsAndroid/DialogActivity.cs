/*
 * Hosts a picker dialog for one data value in an Android activity. OnCreate takes the value from
 * the static Helper.DataValueObject, applies a theme and drops the title bar. OnStart picks a
 * dialog id from the value's data type: 0 for Real, 1 for Date and 2 for Classification.
 * OnPrepareDialog refreshes the classification dialog before it is shown.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    [Activity(Name = "pritanor.blaise.dep.dialogactivity")]
    public class DialogActivity : Activity
    {
        private IDataValueObject _dataValueObject;
        private IBindToDataObject _lookupControl;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Helper.DataValueObject must already be set when the activity is created.
            _dataValueObject = Helper.DataValueObject;
            SetTheme(16974120);
            // RequestWindowFeature only takes effect before any content view is set.
            RequestWindowFeature(WindowFeatures.NoTitle);
        }

        public IDataValueObject DataValueObject
        {
            get { return _dataValueObject; }
            set { _dataValueObject = value; }
        }

        public IBindToDataObject LookupControl
        {
            get { return _lookupControl; }
            set { _lookupControl = value;}
        }

        protected override void OnStart()
        {
            base.OnStart();
            // With no value, no dialog opens and the activity stays open.
            if (_dataValueObject != null)
            {
                // Data types other than the three listed show nothing.
                switch (_dataValueObject.DataValue.DataType)
                {
                    case DataType.Real:
                        ShowDialog(0, null);
                        break;
                    case DataType.Date:
                        ShowDialog(1, null);
                        break;
                    case DataType.Classification:
                        ShowDialog(2, null);
                        break;
                }
            }
        }

        public override void OnPostCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            base.OnPostCreate(savedInstanceState, persistentState);
        }

        protected override void OnPrepareDialog(int id, Dialog dialog)
        {
            switch (id)
            {
                // Android calls this before every showing of dialog 2, so the classification
                // dialog always reflects the current value.
                case 2:
                    var classificationDialog = (dialog as ClassificationDialog);
                    classificationDialog.UpdateOnPrepare(_dataValueObject as DataField);
                    break;
            }
        }

        private void PickerDialog_DismissEvent(object sender, EventArgs e)
        {
            // Closes the activity once the picker dialog goes away.
            this.Finish();
        }
    }
}
