/*
 * An ArrayAdapter for the survey list that fills each row from a SurveyInfo. The constructor keeps
 * the array and builds a map from each survey's Id to its server park definition. That map comes
 * from matching the survey's ServerPark name against the server manager's parks. GetView reuses
 * rows through SurveyInfoViewHolder tags and sets the icon, the name, and a details line chosen by
 * state and run mode.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Shared.App;
using PritaNor.Blaise.Shared.Util;
using SurveyInfo = PritaNor.Blaise.Shared.App.SurveyInfo;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    public class SurveyListAdapter : ArrayAdapter<SurveyInfo>
    {
        public SurveyListAdapter(Context context, SurveyInfo[] values) : base(context, Resource.Layout.survey_layout, values)
        {
            _values = values;
            UpdateSurveyStatus();
        }

        private void UpdateSurveyStatus()
        {
            // The map is reset first, so when ServerParks is null it stays empty and lookups in
            // GetView yield null.
            _surveySPs = new System.Collections.Generic.Dictionary<string, IServerParkDefinition>();
            var sps = AdminLogic.ServerManager.ServerParks;
            if (sps == null) return;
            var dict = new System.Collections.Generic.Dictionary<string, IServerParkDefinition>();
            foreach (var sp in sps)
            {
                // Dictionary.Add throws if two server parks share a name.
                dict.Add(sp.Name, sp);
            }
            foreach (var si in _values)
            {
                IServerParkDefinition sp = null;
                // A survey whose park name is unknown is still recorded, with a null definition.
                // When two surveys share an Id, the later one wins.
                dict.TryGetValue(si.ServerPark, out sp);
                if (_surveySPs.ContainsKey(si.Id))
                {
                    _surveySPs.Remove(si.Id);
                }
                _surveySPs.Add(si.Id, sp);
            }
        }

        public PritaNor.Blaise.Shared.App.SurveyInfo[] Values => _values;
        private PritaNor.Blaise.Shared.App.SurveyInfo[] _values;

        private System.Collections.Generic.Dictionary<string,PritaNor.Blaise.Administer.DataContract.Deploy.IServerParkDefinition> _surveySPs = new System.Collections.Generic.Dictionary<string, PritaNor.Blaise.Administer.DataContract.Deploy.IServerParkDefinition>();

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            SurveyInfo surveyInfo = _values[position];

            IServerParkDefinition sp = null;
            _surveySPs.TryGetValue(surveyInfo.Id, out sp);

            SurveyInfoViewHolder holder;

            // A new row is inflated against the parent without being attached, and its holder is
            // stored in the Tag. A recycled row gets its holder back from the Tag and is pointed
            // at the current survey.
            if (convertView == null)
            {
                holder = new SurveyInfoViewHolder
                {
                    SurveyInfo = surveyInfo
                };
                
                var inflater = (LayoutInflater) Context.GetSystemService(Context.LayoutInflaterService);

                convertView = inflater.Inflate(Resource.Layout.survey_layout, parent, false);
                holder.NameTextView = (TextView) convertView.FindViewById(Resource.Id.item_list_name);
                holder.SurveyDetailsTextView = (TextView) convertView.FindViewById(Resource.Id.item_list_details);
                 
                holder.ImageView = (ImageView) convertView.FindViewById(Resource.Id.item_list_icon);
                convertView.Tag = holder;
            }
            else
            {
                holder = convertView.Tag as SurveyInfoViewHolder;
                holder.SurveyInfo = surveyInfo;
            }
            holder.ImageView.SetImageResource(surveyInfo.GetIconResId());
            holder.NameTextView.Text = surveyInfo.Name;

            // Client-installed surveys show their local install date and time. Otherwise,
            // self-administered surveys show the server install date and time. Every remaining
            // survey shows the CATI label.
            if (surveyInfo.SurveyState == SurveyState.InstalledOnClient)
            {
                holder.SurveyDetailsTextView.Text = string.Format(Context.GetString(Resource.String.lblDownloadableText),
                    surveyInfo.InstallDate.ToShortDateString(), surveyInfo.InstallDate.ToShortTimeString());
            } else if (surveyInfo.RunMode==RunMode.SelfAdministered)
            {
                holder.SurveyDetailsTextView.Text= string.Format(Context.GetString(Resource.String.lblServerInstallDate),
                    surveyInfo.ServerInstallDate.ToShortDateString(), surveyInfo.ServerInstallDate.ToShortTimeString());
            }
            else
            {
                holder.SurveyDetailsTextView.Text=Context.GetString(Resource.String.lblCatiSurvey);
            }

            return convertView;
        }

        /// <summary>
        /// The count is the array length, or 0 when no array was given.
        /// </summary>
        public override int Count
            => _values?.GetLength(0) ?? 0;

        /// <summary>
        /// Returns the first index whose element == survey. It returns -1 when there is no match or
        /// when the array is null or empty.
        /// </summary>
        public int GetPosition(SurveyInfo survey)
        {
            if (_values != null && _values.Length > 0)
            {
                for (var i = 0; i < _values.Length; i++)
                {
                    if (survey == _values[i])
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
