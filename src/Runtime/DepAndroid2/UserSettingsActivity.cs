/*
 * Shows the app's preference screen and keeps the runtime in step with it. On resume, each leaf
 * preference is visited to refresh its summary and push its value into ConfigurationManager or
 * Globals. While the screen is visible, a change listener does the same for each edited key and
 * clears tokens and cached surveys when the host, user name or password changes. On API 21 and
 * later, the standard layout is wrapped in a custom toolbar whose navigation button closes the
 * activity; older versions get a legacy bar layout.
 */
using System;
using System.Collections.Generic;
using System.Security;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Views;
using Android.Support.V7.Widget;
using Android.Hardware.Display;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Shared.App;
using PritaNor.Blaise.Shared.Util;
using PritaNor.Blaise.Security.Shared;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    [Activity(Label = "Settings")]
    public class UserSettingsActivity : PreferenceActivity, ISharedPreferencesOnSharedPreferenceChangeListener, View.IOnClickListener
    {
        Toolbar actionbar;
        protected override void OnCreate(Bundle bundle)
        {
            // The theme is set before base.OnCreate, which builds the window's views; older
            // versions get a different fixed theme.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                SetTheme(Resource.Style.AppTheme);      //make sure actionbar is present when we create our custom preference layout
            }
            else
            {
                SetTheme(16974105);
            }

            base.OnCreate(bundle);

            AddPreferencesFromResource(Resource.Xml.prefs);
            SetTitle(Resource.String.menuSettings);

            // actionbar is assigned inside the SetContentView override below, so this line relies
            // on base.OnCreate having already set the content view.
            if ((int)Build.VERSION.SdkInt >= 21) actionbar.SetTitle(Resource.String.menuSettings);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The back menu is inflated only where the toolbar exists; returning true still lets
            // the menu be shown on older versions.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                MenuInflater.Inflate(Resource.Menu.menu_back, menu);
            }
            return true;
        }

        public override void SetContentView(int layoutResID)
        {
            // if no actionbar or toolbar is used, you end up with the AndroidActionBar preference layout without an ActionBar available
            // that's why we need to create a custom top bar!
            ViewGroup layout;
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                // Inflating with a throwaway LinearLayout parent and attachToRoot false gives the
                // root proper layout parameters without attaching it; Window.SetContentView below
                // attaches it instead.
                layout = (ViewGroup)LayoutInflater.From(this).Inflate(Resource.Layout.AndroidActionBar, new Android.Widget.LinearLayout(this), false);
                actionbar = layout.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.action_bar);
                if (actionbar != null)
                {
                    actionbar.SetNavigationOnClickListener(this);  //handle onclicklistener for close button on actionbar
                }
            }
            else
            {
                layout = (ViewGroup)LayoutInflater.From(this).Inflate(Resource.Layout.LegacyActionBar, new Android.Widget.LinearLayout(this), false);
            }

            // The requested layout is inflated into content_frame, so both bar layouts must
            // contain a view with that ID.
            ViewGroup contentFrame = (ViewGroup)layout.FindViewById(Resource.Id.content_frame);

            LayoutInflater.From(this).Inflate(layoutResID, contentFrame, true);

            Window.SetContentView(layout);
        }

        protected override void OnResume()
        {
            // Refreshes each leaf preference before listening, so summaries and runtime settings
            // match stored values even if these changed while the screen was hidden.
            var prefs = GetPreferenceList(PreferenceScreen, new List<Preference>());

            foreach (var pref in prefs)
                UpdatePreference(pref);

            // Registered here and unregistered in OnPause, so changes are handled only while the
            // activity is in the foreground.
            PreferenceManager.SharedPreferences.RegisterOnSharedPreferenceChangeListener(this);
            base.OnResume();
        }

        /// <summary>
        /// Depth-first walk that descends into categories and screens and appends only leaf
        /// preferences, in screen order, to the given list. The same list is returned.
        /// </summary>
        private List<Preference> GetPreferenceList(Preference p, List<Preference> list)
        {
            if ((p is PreferenceCategory) || (p is PreferenceScreen))
            {
                PreferenceGroup pGroup = (PreferenceGroup)p;

                int pCount = pGroup.PreferenceCount;
                for (int i = 0; i < pCount; i++)
                {
                    GetPreferenceList(pGroup.GetPreference(i), list);
                }
            }
            else
            {
                list.Add(p);
            }

            return list;
        }

        protected override void OnPause()
        {
            PreferenceManager.SharedPreferences.UnregisterOnSharedPreferenceChangeListener(this);
            base.OnPause();
        }

        void ISharedPreferencesOnSharedPreferenceChangeListener.OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key)
        {
            // Keys not shown on this screen give null and are ignored.
            Preference pref = FindPreference(key);

            if (pref != null)
            {
                UpdatePreference(pref);

                // Changing the host or credentials drops the stored tokens and the cached survey
                // list, so nothing fetched for the previous server or account is kept.
                if (key == "prefHostName" || key == "prefUserName" || key == "prefPassword")
                {
                    BlaiseTokens.Current.ClearTokens();
                    AdminLogic.Instance.Surveys.Clear();
                }
            }
        }

        /// <summary>
        /// Remembers, per key, the first summary seen, normally the description from the
        /// preferences XML. It is static, so it survives recreation of the activity.
        /// </summary>
        static Dictionary<string, string> CachedDescriptions = new Dictionary<string, string>();

        void UpdateSummary(Preference pref, string text, string summary)
        {
            if (!CachedDescriptions.ContainsKey(pref.Key))
                CachedDescriptions.Add(pref.Key, summary); 

            // A non-empty value becomes the summary, and an empty one restores the cached
            // description; e.g. clearing the host name brings back its original description text.
            if (!string.IsNullOrEmpty(text))
                pref.Summary = text;
            else if (CachedDescriptions.ContainsKey(pref.Key))
                pref.Summary = CachedDescriptions[pref.Key];
        }

        void UpdatePreference(Preference pref)
        {
            if (pref is EditTextPreference)
            {
                EditTextPreference eTextPref = (EditTextPreference)pref;
                // A password field is recognised by its masking transformation rather than by its
                // key. Its text goes to Globals.Password, or null when empty.
                if (eTextPref.EditText.TransformationMethod is Android.Text.Method.PasswordTransformationMethod)
                {
                    Globals.Password = (!string.IsNullOrEmpty(eTextPref.Text)) ? eTextPref.Text.ConvertToSecureString() : null;
                    if (Globals.Password is null)
                    {
                        eTextPref.SetSummary(Resource.String.enter_password);
                    }
                    else
                    {
                        //Show dots instead of repeated characters that can be seen
                        string pwd = "•";
                        // The summary gets one dot plus one for each index from 1 to Length-2. For
                        // example, a 6-character password gives 5 dots, and a 1- or 2-character
                        // one gives 1.
                        for (int i = 1; i < eTextPref.Text.Length - 1; i++)
                        {
                            pwd = $"{pwd}•";
                        }
                        eTextPref.Summary = pwd;              
                    }
                }
                else
                {
                    UpdateSummary(eTextPref, eTextPref.Text, eTextPref.Summary);
                }

                // Text that does not parse as an integer leaves the current port or timeout
                // unchanged.
                int number = 8033;
                switch (eTextPref.Key)
                {
                    case "prefHostName":
                        ConfigurationManager.HostAddress = eTextPref.Text;
                        break;

                    case "prefPort":
                        number = 8033;
                        if (Int32.TryParse(eTextPref.Text, out number))
                            ConfigurationManager.ExternalCommunicationPort = Convert.ToInt32(number);
                        break;

                    case "prefUserName":
                        Globals.UserName = eTextPref.Text;
                        break;
                    case "prefConnectionTimeout":
                        number = 2;
                        if (Int32.TryParse(eTextPref.Text, out number))
                            ConfigurationManager.ConnectionTimeout = Convert.ToInt32(number);
                        break;
                }
            }
            else if (pref is ListPreference)
            {
                var listPref = pref as ListPreference;
                // For list preferences, the displayed entry label is used as the summary and, for
                // listBinding, also as the binding value.
                UpdateSummary(listPref, listPref.Entry, listPref.Summary);

                switch (pref.Key)
                {
                    case "listBinding":
                        ConfigurationManager.ExternalBinding = listPref.Entry;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns a copy in which known run-mode names, matched case-insensitively, are replaced
        /// by localized descriptions. Other entries are copied unchanged, and any exception, such
        /// as from a null entry, leaves that entry as it was.
        /// </summary>
        string[] GetDescriptionOfRunMode(string[] entries)
        {
            string[] newEntries = new string[entries.Length];
            for (int i = 0; i < entries.Length; i++)
            {
                newEntries[i] = entries[i];
                try
                {
                    switch (entries[i].ToLower())
                    {
                        case "disconnected":
                            newEntries[i] = this.GetString(Resource.String.runModeDisconnectedDesc);
                            break;
                        case "thickclient":
                            newEntries[i] = this.GetString(Resource.String.runModeThickClientDesc);
                            break;
                        case "thickclientwithfallback":
                            newEntries[i] = this.GetString(Resource.String.runModeThickClientFallbackDesc);
                            break;
                        case "thinclient":
                            newEntries[i] = this.GetString(Resource.String.runModeThinClientDesc);
                            break;
                    }
                }
                catch { }
            }
            return newEntries;
        }

        public void OnClick(View v)
        {
            // clicked nav button on actionbar so close this activity to go back...
            Finish();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;

            switch(id)
            {
                // The Home item closes the screen; the base handler is still called afterwards.
                case Android.Resource.Id.Home:
                    this.Finish();
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
