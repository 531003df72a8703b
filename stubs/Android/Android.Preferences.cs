// Stands in for Android (Xamarin.Android's Android.Preferences): default shared preferences kept in a file,
// preference screens built from the app's preferences XML, and a preference activity that shows them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Text.Method;
using Android.Widget;

namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object
    {
        private const string HasSetDefaultValues = "_has_set_default_values";
        private static readonly XNamespace AndroidNamespace = Resources.AndroidNamespace;

        internal PreferenceManager(Context context) { SharedPreferences = GetDefaultSharedPreferences(context); }

        public ISharedPreferences SharedPreferences { get; private set; }

        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            return context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
        }

        /// <summary>Stores each android:defaultValue of the screen whose key has no value yet; once, unless readAgain.</summary>
        public static void SetDefaultValues(Context context, int resId, bool readAgain)
        {
            var defaults = context.GetSharedPreferences(context.PackageName + "_preferences_has_defaults", FileCreationMode.Private);
            if (!readAgain && defaults.GetBoolean(HasSetDefaultValues, false))
            {
                return;
            }
            var preferences = GetDefaultSharedPreferences(context);
            var editor = preferences.Edit();
            foreach (var element in context.Resources.GetXml(resId).Descendants())
            {
                var key = (string)element.Attribute(AndroidNamespace + "key");
                var value = (string)element.Attribute(AndroidNamespace + "defaultValue");
                if (key == null || value == null || preferences.Contains(key))
                {
                    continue;
                }
                if (element.Name.LocalName == "CheckBoxPreference" || element.Name.LocalName == "SwitchPreference")
                {
                    editor.PutBoolean(key, bool.Parse(value));
                }
                else
                {
                    editor.PutString(key, context.Resources.ResolveText(value));
                }
            }
            editor.Commit();
            defaults.Edit().PutBoolean(HasSetDefaultValues, true).Commit();
        }
    }

    /// <summary>One setting: its key, title and summary; the value lives in the default shared preferences.</summary>
    public class Preference : Java.Lang.Object
    {
        public Preference(Context context) { Context = context; }

        public Context Context { get; private set; }
        public string Key { get; set; }
        public string Title { get; set; }
        public string Summary { get; set; }
        internal string DefaultValue { get; set; }

        protected ISharedPreferences SharedPreferences { get { return PreferenceManager.GetDefaultSharedPreferences(Context); } }

        public void SetSummary(int summaryResId) { Summary = Context.GetString(summaryResId); }
    }

    public class PreferenceGroup : Preference
    {
        private readonly List<Preference> _preferences = new List<Preference>();

        public PreferenceGroup(Context context) : base(context) { }

        public int PreferenceCount { get { return _preferences.Count; } }

        public Preference GetPreference(int index) { return _preferences[index]; }
        public bool AddPreference(Preference preference) { _preferences.Add(preference); return true; }

        public Preference FindPreference(string key)
        {
            foreach (var preference in _preferences)
            {
                if (preference.Key == key)
                {
                    return preference;
                }
                var found = (preference as PreferenceGroup)?.FindPreference(key);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class PreferenceScreen : PreferenceGroup
    {
        public PreferenceScreen(Context context) : base(context) { }
    }

    public class PreferenceCategory : PreferenceGroup
    {
        public PreferenceCategory(Context context) : base(context) { }
    }

    /// <summary>A text setting; its edit text has a password transformation when the XML asks for a password.</summary>
    public class EditTextPreference : Preference
    {
        public EditTextPreference(Context context) : base(context) { EditText = new EditText(context); }

        public EditText EditText { get; private set; }

        public string Text
        {
            get { return SharedPreferences.GetString(Key, DefaultValue); }
            set { SharedPreferences.Edit().PutString(Key, value).Commit(); }
        }
    }

    /// <summary>A choice among entries; the stored value is one of the entry values.</summary>
    public class ListPreference : Preference
    {
        public ListPreference(Context context) : base(context) { }


        internal string[] Entries { get; set; } = new string[0];
        public string[] EntryValues { get; set; } = new string[0];

        public string Value
        {
            get { return SharedPreferences.GetString(Key, DefaultValue); }
            set { SharedPreferences.Edit().PutString(Key, value).Commit(); }
        }

        public string Entry
        {
            get
            {
                var index = Array.IndexOf(EntryValues, Value);
                return index >= 0 && index < Entries.Length ? Entries[index] : null;
            }
        }
    }

    public class CheckBoxPreference : Preference
    {
        public CheckBoxPreference(Context context) : base(context) { }

        public bool Checked
        {
            get { return SharedPreferences.GetBoolean(Key, DefaultValue != null && bool.Parse(DefaultValue)); }
            set { SharedPreferences.Edit().PutBoolean(Key, value).Commit(); }
        }
    }

    /// <summary>
    /// An activity that lists preferences: OnCreate sets Android's list layout as content view, and
    /// AddPreferencesFromResource reads the preference screen.
    /// </summary>
    public class PreferenceActivity : Activity
    {
        private static readonly XNamespace AndroidNamespace = Resources.AndroidNamespace;

        public PreferenceScreen PreferenceScreen { get; private set; }
        public PreferenceManager PreferenceManager { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            PreferenceManager = new PreferenceManager(this);
            SetContentView(Android.Resource.Layout.PreferenceListContent);
        }

        /// <summary>Reads the screen and shows its settings, one row each, in the activity's list.</summary>
        public void AddPreferencesFromResource(int preferencesResId)
        {
            PreferenceScreen = (PreferenceScreen)Create(Resources.GetXml(preferencesResId));
            Preferences.PreferenceManager.SetDefaultValues(this, preferencesResId, false);
            var list = FindViewById<ListView>(Android.Resource.Id.List);
            if (list != null)
            {
                // Only the leaves become rows: categories and nested screens give no row of their
                // own, whereas Android shows a category as a header and a nested screen as an
                // entry that opens it.
                var rows = new PreferenceRows(this, Leaves(PreferenceScreen).ToList());
                list.Adapter = rows;
                list.ItemClick += (sender, e) => Edit(rows.Items[e.Position]);
            }
        }

        private static IEnumerable<Preference> Leaves(Preference preference)
        {
            var group = preference as PreferenceGroup;
            return group == null ? new[] { preference } : Enumerable.Range(0, group.PreferenceCount).SelectMany(i => Leaves(group.GetPreference(i)));
        }

        /// <summary>
        /// A tap on a setting: a check box setting flips; a text setting opens a dialog with its edit text, whose
        /// OK stores the text.
        /// </summary>
        private void Edit(Preference preference)
        {
            // A tap on any other setting, a ListPreference included, does nothing here; Android
            // opens a choice dialog for a ListPreference and runs a plain preference's click
            // listener or intent.
            var checkBox = preference as CheckBoxPreference;
            var editText = preference as EditTextPreference;
            if (checkBox != null)
            {
                checkBox.Checked = !checkBox.Checked;
            }
            else if (editText != null)
            {
                editText.EditText.Text = editText.Text ?? string.Empty;
                new AlertDialog.Builder(this).SetTitle(preference.Title).SetView(editText.EditText)
                    .SetPositiveButton("OK", (sender, e) => editText.Text = editText.EditText.Text)
                    .SetNegativeButton("Cancel", (sender, e) => { })
                    .Show();
                editText.EditText.RequestFocus();
            }
        }

        /// <summary>The settings as list rows: the title, then the summary.</summary>
        private sealed class PreferenceRows : BaseAdapter
        {
            private readonly Context _context;

            public PreferenceRows(Context context, List<Preference> items) { _context = context; Items = items; }

            public List<Preference> Items { get; private set; }

            public override int Count { get { return Items.Count; } }
            public override Java.Lang.Object GetItem(int position) { return Items[position]; }
            public override long GetItemId(int position) { return position; }

            public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
            {
                // A fresh row is built on each call and convertView is ignored; it shows only the
                // title and summary, while Android's row also shows the setting's widget, such as
                // the check box and its state.
                var row = new LinearLayout(_context);
                row.AddView(new TextView(_context) { Text = Items[position].Title ?? string.Empty });
                row.AddView(new TextView(_context) { Text = Items[position].Summary ?? string.Empty });
                return row;
            }
        }

        public Preference FindPreference(string key) { return PreferenceScreen?.FindPreference(key); }

        private Preference Create(XElement element)
        {
            Preference preference;
            switch (element.Name.LocalName)
            {
                case "PreferenceScreen":
                    preference = new PreferenceScreen(this);
                    break;
                case "PreferenceCategory":
                    preference = new PreferenceCategory(this);
                    break;
                case "EditTextPreference":
                    var editText = new EditTextPreference(this);
                    var inputType = (string)element.Attribute(AndroidNamespace + "inputType") ?? string.Empty;
                    if ((string)element.Attribute(AndroidNamespace + "password") == "true" || inputType.Contains("Password"))
                    {
                        // Only the password transformation is taken from the XML; Android passes
                        // all the element's attributes to the EditText, so inputType also sets its
                        // keyboard.
                        editText.EditText.TransformationMethod = new PasswordTransformationMethod();
                    }
                    preference = editText;
                    break;
                case "ListPreference":
                    preference = new ListPreference(this)
                    {
                        Entries = GetArray((string)element.Attribute(AndroidNamespace + "entries")),
                        EntryValues = GetArray((string)element.Attribute(AndroidNamespace + "entryValues")),
                    };
                    break;
                case "CheckBoxPreference":
                // A switch becomes a CheckBoxPreference here, while Android builds a
                // SwitchPreference.
                case "SwitchPreference":
                    preference = new CheckBoxPreference(this);
                    break;
                // An element of any other name becomes a plain Preference, whereas Android's
                // inflater builds the named class and throws when it cannot find it.
                default:
                    preference = new Preference(this);
                    break;
            }
            preference.Key = (string)element.Attribute(AndroidNamespace + "key");
            preference.Title = Resources.ResolveText((string)element.Attribute(AndroidNamespace + "title"));
            preference.Summary = Resources.ResolveText((string)element.Attribute(AndroidNamespace + "summary"));
            preference.DefaultValue = Resources.ResolveText((string)element.Attribute(AndroidNamespace + "defaultValue"));
            var group = preference as PreferenceGroup;
            if (group != null)
            {
                foreach (var child in element.Elements())
                {
                    group.AddPreference(Create(child));
                }
            }
            return preference;
        }

        private string[] GetArray(string reference)
        {
            return reference == null ? new string[0] : Resources.GetStringArray(reference.Substring(reference.IndexOf('/') + 1));
        }
    }
}
