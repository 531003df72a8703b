/*
 * An activity that shows read-only details of one survey. It is started with an intent carrying
 * InstrumentId, and OnCreate looks the survey up through AdminLogic and fills the labelled text
 * views. SetContentView is overridden to place the requested layout inside a frame with a toolbar.
 * Clicking the toolbar's navigation button, or choosing Home, finishes the activity. Missing dates
 * and unknown record counts are shown as "-".
 */
using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.OS;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Shared.App;
using SurveyInfo = PritaNor.Blaise.Shared.App.SurveyInfo;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    /// <summary>
    /// The PARENT_ACTIVITY meta-data names MainActivity as the parent used for Up navigation.
    /// </summary>
    [Activity(Theme = "@style/AppTheme.Settings")]
    [MetaData("android.support.PARENT_ACTIVITY", Value = "com.blaise.depandroid.MainActivity")]
    public class SurveyDetails : Activity, View.IOnClickListener
    {
        private SurveyInfo _survey;
        private Toolbar actionbar;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetTitle(Resource.String.lblSurveyDetailsTitle);

            SetContentView(Resource.Layout.survey_details);
            var id = Intent.GetStringExtra("InstrumentId");
            var name = Intent.GetStringExtra("InstrumentName");

            // If no survey matches the id, FillDetails gets null and leaves every view as the
            // layout defined it.
            _survey = AdminLogic.Instance.GetSurveyInfo(id);

            FillDetails(_survey);
        }
        /// <summary>
        /// activity_survey_details is inflated with a throwaway LinearLayout that supplies only
        /// layout parameters, since attachToRoot is false. The requested layout is then inflated
        /// into that frame's content container, and the whole frame becomes the window content.
        /// Because OnCreate calls this method, survey_details always ends up inside the toolbar
        /// frame.
        /// </summary>
        public override void SetContentView(int layoutResID)
        {
            var fullView = (ViewGroup)LayoutInflater.From(this).
            Inflate(Resource.Layout.activity_survey_details, new LinearLayout(this), false);

            actionbar = fullView.FindViewById<Toolbar>(Resource.Id.toolbar);
            actionbar.SetTitle(Resource.String.lblSurveyDetailsTitle);
            actionbar.SetNavigationOnClickListener(this);

            var activityContainer = (ViewGroup)fullView.FindViewById(Resource.Id.content);
            LayoutInflater.From(this).Inflate(layoutResID, activityContainer, true);
            Window.SetContentView(fullView);

        }

        /// <summary>
        /// The "InstrumentId" key must match the one OnCreate reads, because the survey is looked
        /// up by that id alone.
        /// </summary>
        public static Intent CreateIntent(Activity context, SurveyInfo survey)
        {
            var intent = new Intent(context, typeof(SurveyDetails));
            intent.PutExtra("InstrumentId", survey.Id);
            intent.PutExtra("InstrumentName", survey.Name);
            return intent;
        }

        public void OnClick(View v)
        {
            Finish();
        }

        /// <summary>
        /// Home finishes the activity, and the item is still passed on to the base implementation.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;

            if (id == Android.Resource.Id.Home)
            {
                Finish();
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// A view id that is not found is skipped silently. A hint is set only when one is given,
        /// so otherwise any existing hint is kept.
        /// </summary>
        void SetTextViewValue(int resId, string value, string hint=null)
        {
            var textView = FindViewById(resId) as TextView;
            if (textView==null) return;
            textView.Text = value;
            if (!string.IsNullOrEmpty(hint))
            {
                textView.Hint = hint;
            }
        }

        /// <summary>
        /// DateTime.MinValue is shown as "-". With includeTime, the value uses the current UI
        /// culture's general date and time format; without it, only the short date is shown. Every
        /// call in this class uses the default includeTime of true.
        /// </summary>
        void SetTextViewValue(int resId, DateTime value,bool includeTime=true, string hint=null)
        {
            var dateValue = "-";
            if (value != DateTime.MinValue)
            {
                if (includeTime)
                {
                    var cultureInfo = CultureInfo.CurrentUICulture;
                    dateValue = value.ToString(cultureInfo);
                }
                else
                {
                    dateValue = value.ToShortDateString();
                }
            }
            SetTextViewValue(resId, dateValue,hint);
        }

        private void FillDetails(SurveyInfo _survey)
        {
            if (_survey != null)
            {
                SetTextViewValue(Resource.Id.listDetailName, _survey.Name);
                SetTextViewValue(Resource.Id.listDetailCatalogTitle, "Id");
                SetTextViewValue(Resource.Id.listDetailCatalogId, _survey.Id);

                SetTextViewValue(Resource.Id.lblServerParkTitle,  GetString(Resource.String.lblServerParkTitle));
                SetTextViewValue(Resource.Id.lblServerPark, _survey.ServerPark);

                SetTextViewValue(Resource.Id.lblUrlTitle, GetString(Resource.String.lblUrlTitle));

                // The URL shows host and port with spaced colons. For example, RemoteHost "h" with
                // Port 8033 gives "h : 8033". With no remote host it shows "-".
                var url = "-";
                if (!string.IsNullOrEmpty(_survey.RemoteHost))
                {
                    url = string.Format("{0} : {1}", _survey.RemoteHost, _survey.Port);
                }
                SetTextViewValue(Resource.Id.lblUrl, url);

                // Server
                SetTextViewValue(Resource.Id.lblServerInstallDateTitle, GetString(Resource.String.lblServerInstallDate));
                SetTextViewValue(Resource.Id.lblServerInstallDate, _survey.ServerInstallDate);
                
                // Client
                SetTextViewValue(Resource.Id.lblInstallDateTitle, GetString(Resource.String.lblInstallDate));
                SetTextViewValue(Resource.Id.lblInstallDate, _survey.InstallDate);
                
                SetTextViewValue(Resource.Id.lblSurveyTypeTitle, GetString(Resource.String.lblSurveyType));
                SetTextViewValue(Resource.Id.lblSurveyType, Util.RunModeToString(this,_survey.RunMode));
                
                SetTextViewValue(Resource.Id.lblSurveyStateTitle, GetString(Resource.String.lblSurveyState));
                SetTextViewValue(Resource.Id.lblSurveyState, Util.SurveyStateToString(this,_survey));

                // Any exception from the count is swallowed and leaves the count null. A null
                // count then shows 0 for surveys that are not self-administered, and "-" for
                // self-administered ones.
                long? dbCountResult=null;
                try
                {
                    dbCountResult = AdminLogic.GetLocalDataCount(_survey);
                }
                catch { }

                if (_survey.RunMode!=RunMode.SelfAdministered && (!dbCountResult.HasValue))
                {
                    dbCountResult = 0;

                }


                SetTextViewValue(Resource.Id.lblRecordCountTitle, GetString(Resource.String.lblRecordCount));
                if (dbCountResult.HasValue)
                {
                    SetTextViewValue(Resource.Id.lblRecordCount, dbCountResult.Value.ToString());
                }
                else
                {
                    SetTextViewValue(Resource.Id.lblRecordCount, "-");
                }


            }
        }



    }
}
