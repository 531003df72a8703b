/*
 * Shows an error to the user on a separate screen. Callers use the static ShowErrorMessage
 * overloads. These turn an error event into message text and an optional stack trace, put both
 * into the intent as extras and start this activity, closing the calling activity if one was
 * given. OnCreate reads those extras back, fills the message view and offers a toggle that shows
 * or hides the stack trace. The OK button closes the screen.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using PritaNor.Blaise.Shared.App;
using System.Text;
using System;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    [Activity(Theme = "@style/AppTheme")]
    public class ErrorActivity : Activity
    {
        private Button _okButton;
        private TextView _textView;
        private LinearLayout _moreButton;
        private TextView _moreTextView;

        /// <summary>
        /// Builds the message text: a blank line first when an error code is present, then the
        /// exception message, or just a line break when there is no exception.
        /// </summary>
        public static string GetErrorMessage(ErrorEventsArgs e)
        {
            StringBuilder sb = new StringBuilder();
            if (e.ErrorCode.HasValue)
            {
                sb.AppendLine();
            }
            sb.AppendLine(e.Exception?.Message);

            return sb.ToString();
        }

        public static void ShowErrorMessage(ErrorEventsArgs e, Activity activity = null)
        {
            // Only an exception carries a stack trace; without one, OnCreate later hides the
            // details section.
            if (e.Exception != null)
            {
                ShowErrorMessage(GetErrorMessage(e), e.Exception.StackTrace, activity);
            }
            else
            {
                ShowErrorMessage(GetErrorMessage(e), null, activity);
            }
        }

        public static void ShowErrorMessage(string errorText, string stacktrace = null, Activity activity = null)
        {
            // Without an activity, the application context starts the screen. Android requires the
            // NewTask flag when an activity is started from a non-activity context, which is why
            // the check below is needed.
            Context thread = (activity ?? Application.Context);
            bool isActivity = activity != null;

            Intent intent = new Intent(thread, typeof(ErrorActivity));
            if (thread == Application.Context)
            {
                intent.SetFlags(ActivityFlags.NewTask);
            }
            // These extra keys must match the ones OnCreate reads back.
            intent.PutExtra("MESSAGE", errorText);
            intent.PutExtra("MORE", stacktrace);

            thread.StartActivity(intent);

            // The caller's activity is closed after the error screen starts, so pressing back does
            // not return to it.
            if (isActivity && thread is Activity)
            {
                (thread as Activity).Finish();
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            SetTitle(Resource.String.titleErrorActivity);
            SetContentView(Resource.Layout.activity_errorlayout);

            this._okButton = FindViewById(Resource.Id.okButton) as Button;
            this._okButton.Click += new EventHandler(_okButton_Click);

            _textView = FindViewById(Resource.Id.errorMessageTextView) as TextView;
            // Falls back to a fixed text when the activity starts without a MESSAGE extra.
            _textView.Text = Intent.GetStringExtra("MESSAGE") ?? "Data not available";

            _moreButton = FindViewById(Resource.Id.moreBtn) as LinearLayout;
            string moreDetails = Intent.GetStringExtra("MORE");
            // An empty or missing stack trace hides the More control entirely. Otherwise the
            // details start hidden and the click handler toggles them.
            if (!string.IsNullOrEmpty(moreDetails))
            {
                _moreButton.Click += new EventHandler(this._MoreButton_Click);
                _moreTextView = FindViewById(Resource.Id.MoreTextView) as TextView;
                _moreTextView.Visibility = Android.Views.ViewStates.Gone;
                _moreTextView.Text = moreDetails;
            }
            else
            {
                _moreButton.Visibility = Android.Views.ViewStates.Gone;
            }
        }

        private void _MoreButton_Click(object sender, EventArgs e)
        {
            if (_moreTextView.Visibility == Android.Views.ViewStates.Gone)
            {
                _moreTextView.Visibility = Android.Views.ViewStates.Visible;
            }
            else
            {
                _moreTextView.Visibility = Android.Views.ViewStates.Gone;
            }
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            Util.FinishActivity(this);
        }
    }
}
