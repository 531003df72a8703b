/*
 * A full-screen dialog fragment with a single text field for a case-download condition. The OK
 * button is shown only while the field holds text. OK passes the text to the hosting activity, if
 * that activity implements IDownloadCasesDialogListener, and then closes the dialog. Cancel just
 * closes it.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Text;
using Java.Lang;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    public class DownLoadCasesDialog : DialogFragment
    {
        public const string TAG = "downloadcases_dialog_fragment";

        // Controls in the dialog
        private EditText _condition;
        private Button _okButton;
        private Button _cancelButton;
        
        /// <summary>
        /// The hosting activity implements this to receive the entered text. An activity that does
        /// not implement it still sees the dialog close on OK, with no callback.
        /// </summary>
        public interface IDownloadCasesDialogListener
        {
            void OnDownloadCasesDialogApplied(string condition);
        }

        public DownLoadCasesDialog()
        {
            SetStyle(DialogFragmentStyle.NoFrame, 0);
        }

        /// <summary>
        /// The dialog is shown under TAG in a new fragment transaction of the given activity.
        /// </summary>
        public static void ShowDialog(Activity activity,string condition=null)
        {
            FragmentTransaction fragmentTransaction = activity.FragmentManager.BeginTransaction();
            var downLoadCasesDialog
                = new DownLoadCasesDialog();
            downLoadCasesDialog.Show(fragmentTransaction, TAG);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        { 
            View view = inflater.Inflate(Resource.Layout.DownLoadCasesDialog, container);

            // Get a reference to all controls
            _condition=(EditText)view.FindViewById(Resource.Id._editSelectServer);
            _okButton=(Button)view.FindViewById(Resource.Id.btnOK);
            _cancelButton=(Button)view.FindViewById(Resource.Id.btnCancel);

            _condition.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagNoSuggestions;
            // The field is cleared before the handlers are attached, so no TextChanged event fires
            // here. AdjustControls is therefore called directly to hide OK for the empty field.
            _condition.Text = string.Empty;

            SetStyle(DialogFragmentStyle.NoFrame, 0);

            AdjustControls();

            //Register Event Handlers
            _condition.TextChanged += OnTextChanged;
            _okButton.Click += _okButton_Click;
            _cancelButton.Click += _cancelButton_Click;
         
            return view;
        }
         
        public override void OnStart()
        {
            base.OnStart();
            _ = Dialog;
        }

        public override void OnResume()
        {
            // The window attributes are widened to match the parent in both directions before
            // base.OnResume, which makes the dialog fill the screen.
            var @params = Dialog.Window.Attributes;
            @params.Width = ViewGroup.LayoutParams.MatchParent;
            @params.Height =ViewGroup.LayoutParams.MatchParent;
            Dialog.Window.Attributes = @params;
            base.OnResume();
        }

        private void SetValues(string condition)
        {
            _condition.Text = condition;
        }

        private void AdjustControls()
        {
            
            // Invisible hides the OK button but keeps its layout space, so the dialog's layout
            // does not shift as the text becomes empty or non-empty.
            if (!string.IsNullOrEmpty(_condition.Text))
            {
                _okButton.Visibility=ViewStates.Visible;
            }
            else
            {
                _okButton.Visibility=ViewStates.Invisible;
            }
        }
        
        private void _cancelButton_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            AdjustControls();
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            // A type test on the activity decides whether a listener exists. Dismiss runs in
            // either case.
            if (Activity is IDownloadCasesDialogListener dialogListener)
            {
                dialogListener.OnDownloadCasesDialogApplied(_condition.Text);
            }

            Dismiss();
        }
                 
    }
}
