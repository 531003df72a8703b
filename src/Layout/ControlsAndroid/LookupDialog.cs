/*
 * Shows a paged lookup list in a dialog. The user types search text, pages through results twenty
 * rows at a time and picks one row, which goes to a callback as field names plus the row values.
 * UpdateOnPrepare must run first to bind the dialog to a lookup control, reset its state and set
 * the title and button texts. Pages arrive through OnRetrieveLookupItems, which caches each one by
 * page index and shows it. Previous and Next, by tap or swipe, move only between cached pages, and
 * each shown page gets a fresh LookupAdapter. LookupDialog2 puts a single search result into an
 * alert dialog.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Layout.RenderInformation;
using System;
using System.Collections.Generic;
using Android.Text;

using PritaNor.Blaise.Shared.App;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using System.Linq;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    public class LookupDialog : Dialog
    {
        private SwipeListView _main;
        private EditText _searchEditText;
        private Button _searchButton;
        private Button _cancelButton;
        private Button _selectButton;
        private TextView _previous;
        private TextView _next;

        /// <summary>
        /// Page size: page index p covers absolute positions p*20 through p*20+19.
        /// </summary>
        private const int LookupRowsPerPage = 20;
        /// <summary>
        /// Receives the chosen row on Select; while it is null, Select does nothing and the dialog
        /// stays open.
        /// </summary>
        private EventHandler<SelectRecordEventArgs> _callback;
        private BlaiseLookupControl _linkedTextbox;

        /// <summary>
        /// Search key handed to each LookupAdapter; it stays empty unless the linked field has key
        /// assignments.
        /// </summary>
        private string _activeKey;

        private ISearchResult _searchResult;
        /// <summary>
        /// Pages received so far, by page index; only OnRetrieveLookupItems adds to it and only
        /// ClearSearchResults empties it.
        /// </summary>
        private Dictionary<int, ISearchResult> _cache = new Dictionary<int, ISearchResult>();

        /// <summary>
        /// Selected row as an absolute position across all pages, or -1; it is kept so the check
        /// mark can be restored when its page is shown again.
        /// </summary>
        private int _selectedPosition = -1;
        /// <summary>
        /// Index of the page currently shown, or -1 before any page has been received.
        /// </summary>
        private int _searchPageIndex = -1;

        /// <summary>
        /// The style id is passed to the base Dialog unchanged. The view fields are looked up in the
        /// LookupDialog layout before the handlers below are attached.
        /// </summary>
        public LookupDialog(Context context)
            : base(context, 16974136)
        {
            SetContentView(Resource.Layout.LookupDialog);
            _main = FindViewById<SwipeListView>(Resource.Id.Main);
            _searchEditText = FindViewById<EditText>(Resource.Id.SearchEditText);
            _searchButton = FindViewById<Button>(Resource.Id.SearchButton);
            _cancelButton = FindViewById<Button>(Resource.Id.cancelButton);
            _selectButton = FindViewById<Button>(Resource.Id.selectButton);
            _previous = FindViewById<TextView>(Resource.Id.Previous);
            _next = FindViewById<TextView>(Resource.Id.Next);

            // Every edit recomputes the button states, so Search becomes enabled as soon as the
            // box holds text.
            _searchEditText.TextChanged += new System.EventHandler<TextChangedEventArgs>(SearchChanged);
            _searchEditText.EditorAction += HandleEditorAction;

            _searchButton.Click += new System.EventHandler(SearchButton_Click);
            _selectButton.Click += new System.EventHandler(Select_Click);
            _cancelButton.Click += new System.EventHandler(Cancel_Click);

            _previous.Click += new System.EventHandler(Previous_Click);
            _next.Click += new System.EventHandler(Next_Click);

            // Horizontal swipes on the list run the same handlers as the Previous and Next labels.
            _main.NextPage += new System.EventHandler(Next_Click);
            _main.PreviousPage += new System.EventHandler(Previous_Click);
        }

        /// <summary>
        /// Lets the keyboard's Search or Done key run a search by clicking the Search button, but
        /// only while that button is enabled; otherwise the action stays unhandled and the
        /// keyboard's default behaviour applies.
        /// </summary>
        private void HandleEditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            e.Handled = false;
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Search || e.ActionId == Android.Views.InputMethods.ImeAction.Done)
            {
                if (_searchButton.Enabled)
                {
                    e.Handled = true;
                    _searchButton.PerformClick();
                }
            }
        }

        /// <summary>
        /// Resets paging, cache and selection to the no-results state; the checked row is cleared
        /// too, because FillList would otherwise read it back as a selection from the old results.
        /// </summary>
        private void ClearSearchResults()
        {
            _cache.Clear();
            _selectedPosition = -1;
            _searchResult = null;
            _searchPageIndex = -1;
            if (_main.CheckedItemPosition >= 0)
                _main.SetItemChecked(_main.CheckedItemPosition, false);
        }

        /// <summary>
        /// Disables Search until the next text change or page refresh, drops earlier results and
        /// hides the soft keyboard; the list shows new rows only once a page comes in through
        /// OnRetrieveLookupItems.
        /// </summary>
        private void SearchButton_Click(object sender, System.EventArgs e)
        {
            _searchButton.Enabled = false;
            ClearSearchResults();

            var inputManager = Context.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
            inputManager.HideSoftInputFromWindow(_searchEditText.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
        }

        /// <summary>
        /// Moves on only when a next page exists and is already cached; otherwise nothing happens.
        /// Example: 45 results give a last page index of (45-1)/20 = 2, so from page 2 nothing
        /// happens.
        /// </summary>
        private void Next_Click(object sender, System.EventArgs e)        
        {
            // Without results there is nothing to page through, so only the control states are
            // brought up to date.
            if (_searchResult == null)
            {
                AdjustControls();
                return;
            }
            if (_searchPageIndex < ((_searchResult.ResultCount - 1) / LookupRowsPerPage) && _cache.ContainsKey(_searchPageIndex + 1))
            {
                _searchResult = _cache[_searchPageIndex + 1];
                _searchPageIndex++;
                FillList();
            }
        }

        /// <summary>
        /// Mirror of Next_Click: steps back only from a page above 0 whose predecessor is cached.
        /// </summary>
        private void Previous_Click(object sender, System.EventArgs e)
        {
            if (_searchPageIndex > 0 && _cache.ContainsKey(_searchPageIndex - 1))
            {
                _searchResult = _cache[_searchPageIndex - 1];
                _searchPageIndex--;
                FillList();
            }
        }
        
        /// <summary>
        /// The callback is stored after the chained constructor has built the views and attached
        /// the handlers.
        /// </summary>
        public LookupDialog(Context context, EventHandler<SelectRecordEventArgs> callBack) : this(context)
        {
            _callback = callBack;
        }

        private void SearchChanged(object sender, TextChangedEventArgs e)
        {
            AdjustControls();
        }

        
        /// <summary>
        /// Binds the dialog to a lookup control before it is shown; any other object is ignored and
        /// the previous binding stays in place.
        /// </summary>
        public void UpdateOnPrepare(object lookupControl)
        {
            var control = lookupControl as BlaiseLookupControl;
            if (control == null)
            {
                return;
            }
                                    
            // The earlier search text, key and results are dropped so nothing from a previous
            // lookup carries over.
            _linkedTextbox = control;
            _activeKey = string.Empty;
            _searchEditText.Text = string.Empty;
            ClearSearchResults();        
                        
            if (_linkedTextbox.Field.LookupInformation.KeyAssignments != null)
            {
                _activeKey = LookupAdapter.GetActiveSearchKey(_linkedTextbox.Field);
            }

            string title;
            // The field's description text, when present, becomes the title; otherwise a fixed
            // English title with the field name is used.
            if (_linkedTextbox.Field.RoleTexts.TryGetValue("txtDescription", out title))
            {
                SetTitle(title);
            }
            else
            {
                SetTitle("Lookup " + _linkedTextbox.Field.Name);
            }

            // Button captions come from the control's system texts; a caption from the layout is
            // kept when its text is missing or empty. This needs the binding made just above.
            _cancelButton.Text = GetText("txtCancel", _cancelButton.Text);
            _selectButton.Text = GetText("txtSelect", _selectButton.Text);
            _searchButton.Text = GetText("txtSearch", _searchButton.Text);

            //Fill lookup list
            FillList();
        }

        private string GetText(string key, string defaultText)
        {
            string value;
            if (_linkedTextbox.SystemTexts.TryGetValue(key, out value) && !string.IsNullOrEmpty(value))
            {
                return value;
            }
            return defaultText;
        }

        /// <summary>
        /// Returns null for no row; otherwise LookupAdapter resolves the value for the linked field
        /// from the row, using the current page's field names.
        /// </summary>
        private string GetReturnFieldvalue(IDataRow selectedRow)
        {
            if (selectedRow == null)
            {
                return null;
            }
            return LookupAdapter.GetReturnFieldValue(_searchResult.FieldNames.ToArray(), _linkedTextbox.Field, selectedRow);
        }

        /// <summary>
        /// Hands the current page's field names and the checked row, or null if none is checked, to
        /// the callback, then closes the dialog.
        /// </summary>
        private void Select_Click(object sender, System.EventArgs e)
        {
            if (_callback != null)
            {
                var eventArgs = new SelectRecordEventArgs();
                eventArgs.FieldNames = _searchResult.FieldNames;
                eventArgs.Values = SelectedItem;
                _callback(this, eventArgs);
                Dismiss();
            }
        }

        /// <summary>
        /// Maps the list's checked row into the current adapter's Data array. Returns null when
        /// there is no adapter, no checked row, or the checked index lies past the data.
        /// </summary>
        internal IDataRow SelectedItem
        {
            get
            {
                if (_main != null && _main.Adapter != null)
                {
                    if (_main.CheckedItemPosition > -1 && (_main.Adapter as LookupAdapter).Data.Length > _main.CheckedItemPosition)
                        return (_main.Adapter as LookupAdapter).Data[_main.CheckedItemPosition];
                }
                return null;
            }
        }

        private void Cancel_Click(object sender, System.EventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// Tells whether an absolute position falls on the current page; a page index below 0
        /// counts as page 0. Example: on page 2 the range is 40 to 59, so 45 is on it and 60 is
        /// not.
        /// </summary>
        private bool ItemOnPage(int selectedPosition)
        {
            if (selectedPosition < 0)
            {
                return false;
            }
            var start = LookupRowsPerPage * Math.Max(0, _searchPageIndex);
            var end = (LookupRowsPerPage * (Math.Max(0, _searchPageIndex) + 1)) - 1;

            return !(selectedPosition < start || selectedPosition > end);
        }


        /// <summary>
        /// Controle welke item op de pagina geselecteerd moet zijn.
        /// </summary>
        private int GetSelectedPositionOnPage()
        {
            // Turns the checked row into an absolute position using the adapter's StartIndex;
            // returns -1 when no row is checked.
            if (_main.CheckedItemPosition >= 0)
            {
                return _main.CheckedItemPosition + (_main.Adapter as LookupAdapter).StartIndex - 1;
            }
            return -1;
        }

        /// <summary>
        /// Shows _searchResult through a new adapter and keeps the selection across page changes.
        /// </summary>
        private void FillList()
        {
            // The checked row must be read and cleared before the adapter is replaced, because
            // CheckedItemPosition still refers to the old page.
            if (_main.CheckedItemPosition >= 0)
            {
                _selectedPosition = GetSelectedPositionOnPage();
                _main.SetItemChecked(_main.CheckedItemPosition, false);
            }

            var adapter = new LookupAdapter(Context, _searchResult, _activeKey);
            // Each change of check re-evaluates whether Select may be enabled.
            adapter.OnItemCheckChanged += (s, e) => AdjustControls();
            _main.Adapter = adapter;

            // The remembered selection is checked again only on its own page, at row position
            // modulo 20; for example, position 45 on page 2 checks row 5.
            if (ItemOnPage(_selectedPosition))
            {
                _main.SetItemChecked(_selectedPosition % LookupRowsPerPage, true);
            }

            AdjustControls();
        }

        /// <summary>
        /// Derives all button states from the current text, the selection and the page.
        /// </summary>
        private void AdjustControls()
        {
            _searchButton.Enabled = _searchEditText.Text.Length > 0;
            _selectButton.Enabled = SelectedItem != null;
                        
            if (_searchResult != null)
            {
                _previous.Clickable = (_searchPageIndex > 0);
                _previous.Enabled = _previous.Clickable;
                // Next stays enabled while the page index is below ResultCount / 20 in integer
                // division; with 45 results that is 2, so pages 0 and 1 enable it.
                _next.Clickable = _searchPageIndex < _searchResult.ResultCount / LookupRowsPerPage;
                _next.Enabled = _next.Clickable;
            }
            else
            {
                // With no results, neither paging label can be used.
                _previous.Enabled = false;
                _next.Enabled = false;
            }
        }

        /// <summary>
        /// May be called from a background thread. The fields, the cache and the list refresh are
        /// all updated on the UI thread.
        /// </summary>
        public void OnRetrieveLookupItems(IBindToDataObject lookupControl, ISearchResult searchResult, int pageIndex)
        {        
            ((Context as Android.App.Activity)
                      ).RunOnUiThread(() =>
                      {
                          // The received page becomes the shown page, whichever page was shown
                          // before.
                          _searchPageIndex = pageIndex;
                          _searchResult = searchResult;
                          // Any existing entry for this page is removed first because
                          // Dictionary.Add throws on a duplicate key, so a page fetched again
                          // replaces the old one.
                          if (_cache.ContainsKey(_searchPageIndex))
                          {
                              _cache.Remove(_searchPageIndex);
                          }
                          _cache.Add(_searchPageIndex, _searchResult);

                          FillList();
                      });
        }
    }

    /// <summary>
    /// Alert dialog that shows one search result in a list under a fixed title and message, with an
    /// Ok button.
    /// </summary>
    public class LookupDialog2 : DialogFragment
    {
        ISearchResult _searchResult;
        ListView listView;


        /// <summary>
        /// Builds the list and its LookupAdapter, with no active key, ahead of time so
        /// OnCreateDialog can put this same list into the dialog.
        /// </summary>
        public LookupDialog2(ISearchResult searchResult, IBindToDataObject lookupControl)
        {
            _searchResult = searchResult;
                this.listView = new ListView(Helper.Context);
                LookupAdapter lookupAdapter = new LookupAdapter(Helper.Context, searchResult, null);
                this.listView.Adapter = lookupAdapter;
                lookupAdapter.OnItemCheckChanged += new EventHandler(lookupAdapter_OnItemCheckChanged);
                lookupAdapter.SelectRecord += new EventHandler<SelectRecordEventArgs>(lookupAdapter_SelectRecord);
        }

        void lookupAdapter_SelectRecord(object sender, SelectRecordEventArgs e)
        {
        }

        void lookupAdapter_OnItemCheckChanged(object sender, EventArgs e)
        {
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AlertDialog.Builder(Helper.Context as Android.App.Activity)
             .SetMessage("This is my dialog.")
             .SetPositiveButton("Ok", (sender, args) =>
             {
                 return;
             })
             .SetTitle("Custom Dialog");
            builder.SetView(this.listView);

            AlertDialog ad = builder.Create();

            return ad;
        }
    }
}
