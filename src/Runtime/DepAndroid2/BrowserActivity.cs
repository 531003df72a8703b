/*
 * Shows the local cases of one survey in a sortable grid and lets the user start data entry,
 * upload or delete the selected case from a toolbar. OnCreate builds the grid and toolbar for the
 * survey whose id arrives in the intent extras written by CreateIntent. OnStart then opens the
 * data file, picks up to ten fields headed by the primary key fields, loads the table and fills
 * the grid with row objects created by reflection. Toolbar actions copy the selected row's data
 * stream into the connection's record, derive a key or form identifier from it and pass that to
 * the admin layer. Starting a case replaces the global data entry controller and subscribes this
 * activity to its end, abort and visibility events.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.AndroidConversion;
using PritaNor.Blaise.Runtime.DataEntry.Shared.Controller;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Shared.App;
using Syncfusion.SfDataGrid;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using DataFactory = PritaNor.Blaise.Runtime.Routing.DataFactory;
using Convert = System.Convert;
using static PritaNor.Blaise.Runtime.DepAndroid2.Util;

namespace PritaNor.Blaise.Runtime.DepAndroid2
{
    /// <summary>
    /// Opened with the "InstrumentId" and "InstrumentName" extras that CreateIntent writes.
    /// </summary>
    [Activity(Theme = "@style/AppTheme")]
    public class BrowserActivity : AppCompatActivity
    {
        /// <summary>
        /// Resolved from the "InstrumentId" extra in OnCreate; when it is null, GetData loads
        /// nothing and the header title keeps its layout text.
        /// </summary>
        private SurveyInfo _survey;
        private SfDataGrid sfDataGrid;
        private ActiveToast ActiveToast;
        /// <summary>
        /// Cases last loaded by GetData; its "SchemaTable" extended property describes the columns
        /// and is read by every toolbar action that touches a row.
        /// </summary>
        private System.Data.DataTable _dataTable;
        /// <summary>
        /// Created once, in the first GetData call, and reused on later OnStart calls; the toolbar
        /// handlers and SetItemsSource call GetDataRecord on it, so they depend on OnStart having
        /// run.
        /// </summary>
        private BlaiseConnection _blaiseConnection;
        /// <summary>
        /// Computed together with the connection, so the set of listed fields stays the same for
        /// the life of the activity.
        /// </summary>
        private string[] _selectedFields;
        /// <summary>
        /// Set in OnStart; controls whether the delete action is shown.
        /// </summary>
        private bool _hasPK;

        #region Android

        /// <summary>
        /// Bound once as the grid's ItemsSource; SetItemsSource clears and refills this same
        /// collection rather than rebinding, and the delete handler removes entries from it
        /// directly.
        /// </summary>
        ObservableCollection<object> rowsInfo = new ObservableCollection<object>();
        private Android.Support.V7.Widget.Toolbar caseContextToolbar;

        /// <summary>
        /// Builds the grid inside header_layout, sets the header title and wires the toolbar menu;
        /// loading the cases is left to OnStart.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Browser);
            SetTitle(Resource.String.Browser_Title);

            ActiveToast = new ActiveToast();

            sfDataGrid = new SfDataGrid(this);
            sfDataGrid.LayoutParameters = new Android.Widget.LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            sfDataGrid.AllowSorting = true;

            SNStyle style = new SNStyle();
            sfDataGrid.GridStyle = style;
            // Columns are built by hand in SetItemsSource from the schema table, so automatic
            // generation is off.
            sfDataGrid.AutoGenerateColumns = false;

            // Each selection change re-evaluates which toolbar actions are visible.
            sfDataGrid.SelectionChanged += SfDataGrid_SelectionChanged;

            var linearLayout = (FindViewById(Resource.Id.header_layout) as Android.Widget.LinearLayout);
            linearLayout.AddView(sfDataGrid);

            #region Survey Header

            var instrumentId = this.Intent.GetStringExtra("InstrumentId");
            var instrumentName = this.Intent.GetStringExtra("InstrumentName");
            // The null check below covers a lookup that yields no survey.
            _survey = AdminLogic.Instance.GetSurveyInfo(instrumentId);

            Android.Widget.TextView title = FindViewById(Resource.Id.header_title) as Android.Widget.TextView;
            if (_survey != null)
            {
                title.Text = _survey.Name;
            }

            #endregion

            #region Case Context Toolbar

            // Widget GUI related code
            this.caseContextToolbar = base.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.caseContextToolbar);

            // Set up the menu
            caseContextToolbar.InflateMenu(Resource.Menu.browser);

            // Listen for menu item clicks
            caseContextToolbar.MenuItemClick += (sender, e) => {
                // Locals shared by the menu cases below; each case assigns the ones it needs.
                DataRow dr = null;
                SchemaTable schemaTable = null;
                string dataFilter = null;
                IDataRecord dataRecord = null;
                IKey pk = null;

                // These two calls run outside the try block, so exceptions from them are not
                // turned into toasts by the handler below.
                dataRecord = _blaiseConnection.GetDataRecord();
                pk = GetPrimaryKey(dataRecord);


                try
                {
                    // Respond to menu item clicks
                    switch (e.Item.ItemId)
                    {
                        // Data entry: a fresh controller is created first; then, if a row is
                        // selected, its stored data stream is loaded into the record and its key
                        // values are passed on as the "KeyValue" parameter before the survey
                        // starts.
                        case Resource.Id.action_dep:
                            this.CreateDepController(BlaiseTokens.Current);
                            dataRecord = _blaiseConnection.GetDataRecord();
                            if (sfDataGrid.SelectedIndex > -1)
                            {
                                // The grid index is one ahead of the table row index:
                                // SelectedIndex 3 reads Rows[2]. Upload and delete use the same
                                // offset.
                                dr = _dataTable.Rows[sfDataGrid.SelectedIndex - 1];
                                pk = GetPrimaryKey(dataRecord);
                                if (pk != null)
                                {
                                    schemaTable = _dataTable.ExtendedProperties["SchemaTable"] as SchemaTable;
                                    if (schemaTable != null && schemaTable.GetFirstColumnByType(ColumnTypeEnum.DataStream) != null)
                                    {
                                        // Loads the row's binary data stream column into the
                                        // record, so the key values read afterwards belong to this
                                        // case.
                                        DataRecordHelper.SetRecordStream(dataRecord, dr[schemaTable.GetColumnIndex(null, ColumnTypeEnum.DataStream,
                                            FunctionTypeEnum.None)] as byte[]);

                                        // GetKeyValue joins the primary key field values with
                                        // commas, for example "12,7".
                                        var keyValue = GetKeyValue(dr, pk, schemaTable);

                                        if (!string.IsNullOrEmpty(keyValue))
                                        {
                                            // A new dictionary replaces whatever parameters an
                                            // earlier start left in Util.
                                            Util.Parameters = new RuntimeParameterDictionary();
                                            Util.Parameters.Add("KeyValue", keyValue);
                                        }
                                    }
                                }
                            }
                            // Handle_NotifyInitParkResult receives a success flag from the start
                            // and only reacts when it is false.
                            Util.StartSurvey(this, _survey, Handle_NotifyInitParkResult);
                            break;
                        // Upload: builds a filter for the selected case, by key name and value
                        // when the data has a primary key, otherwise by form id, and passes it to
                        // UploadData; without a data stream column in the schema nothing is
                        // uploaded and no toast appears.
                        case Resource.Id.action_upload:
                            dataRecord = _blaiseConnection.GetDataRecord();
                            dr = _dataTable.Rows[sfDataGrid.SelectedIndex - 1];
                            pk = GetPrimaryKey(dataRecord);
                            schemaTable = _dataTable.ExtendedProperties["SchemaTable"] as SchemaTable;
                            if (schemaTable != null && schemaTable.GetFirstColumnByType(ColumnTypeEnum.DataStream) != null)
                            {
                                DataRecordHelper.SetRecordStream(dataRecord, dr[schemaTable.GetColumnIndex(null, ColumnTypeEnum.DataStream,
                                    FunctionTypeEnum.None)] as byte[]);

                                if (pk != null)
                                {
                                    if (!string.IsNullOrEmpty(pk.KeyValue))
                                    {
                                        // For key name Id and value 7 the filter reads [KEYNAME] =
                                        // 'Id' AND [KEYVALUE] = '7'; an empty key value leaves the
                                        // filter null.
                                        dataFilter = string.Format("{0} = '{1}' AND {2} = '{3}'", "[KEYNAME]", pk.Name,
                                            "[KEYVALUE]", pk.KeyValue);
                                    }
                                }
                                else
                                {
                                    // No primary key: attempt to find a column that matches the FormID column type
                                    var columnInfo = schemaTable.GetColumnIndex(null, ColumnTypeEnum.FormID, FunctionTypeEnum.None);
                                    // GetColumnIndex yields -1 when no FormID column exists;
                                    // dataFilter then stays null and is passed on as null.
                                    if (columnInfo > -1)
                                    {
                                        // The form id is written without quotes, for example
                                        // [FORMID] = 42.
                                        dataFilter = string.Format("{0} = {1}", "[FORMID]", dr[columnInfo]);
                                    }
                                }

                                AdminLogic.Instance.UploadData(_survey, dataFilter);
                                // The toast only announces the start; this handler does not report
                                // how the upload ends.
                                ActiveToast.Display(GetString(Resource.String.SynchroniseStarting), ToastLength.Short);
                            }
                            break;
                        case Resource.Id.action_delete:
                            // Deletion asks for confirmation first; the actual removal runs in the
                            // dialog's positive button.
                            this.CanDeleteSurveyDataDialog(_survey);
                            break;
                        default:
                            break;
                    }

                }
                catch (Exception ex)
                {

                    // The inner message is appended after a comma, giving "outer message, inner
                    // message".
                    if (ex.InnerException != null)
                    {
                        ActiveToast.Display(string.Format("{0}, {1}", ex.Message, ex.InnerException.Message), ToastLength.Long);
                    }
                    else
                    {
                        ActiveToast.Display(ex.Message, ToastLength.Long);
                    }
                }
            };
            #endregion
        }

        /// <summary>
        /// Shows a yes/no dialog that must be answered. On yes, the selected row's stream is loaded
        /// into the record and, when the data has a primary key with a non-empty value, the case is
        /// deleted locally and removed from both the table and the grid collection; the selection
        /// is then cleared and the toolbar refreshed. Without a data stream column or a primary
        /// key, yes does nothing.
        /// </summary>
        private void CanDeleteSurveyDataDialog(SurveyInfo surveyInfo)
        {
            var message = GetString(Resource.String.DeleteLocalDataDialogMessage);

            Android.App.AlertDialog.Builder dialogBuilder = new Android.App.AlertDialog.Builder(this, Resource.Style.AppCompatAlertDialogStyle);
            dialogBuilder.SetTitle(GetString(Resource.String.DeleteLocalDataDialogTitle));
            dialogBuilder.SetMessage(message);

            dialogBuilder.SetPositiveButton(GetString(Resource.String.Yes), delegate (object o, DialogClickEventArgs e)
            {
                var dataRecord = _blaiseConnection.GetDataRecord();
                // Same one-ahead offset as in the toolbar handler: SelectedIndex 1 is Rows[0].
                var dr = _dataTable.Rows[sfDataGrid.SelectedIndex - 1];
                var pk = GetPrimaryKey(dataRecord);
                var schemaTable = _dataTable.ExtendedProperties["SchemaTable"] as SchemaTable;
                if (schemaTable != null && schemaTable.GetFirstColumnByType(ColumnTypeEnum.DataStream) != null)
                {
                    DataRecordHelper.SetRecordStream(dataRecord, dr[schemaTable.GetColumnIndex(null, ColumnTypeEnum.DataStream,
                        FunctionTypeEnum.None)] as byte[]);
                    if (pk != null)
                    {
                        // Read after the stream was set, so this is the selected case's key value.
                        var primaryKeyValue = pk.KeyValue;

                        if (!string.IsNullOrEmpty(primaryKeyValue) && !string.IsNullOrEmpty(primaryKeyValue))
                        {
                            AdminLogic.Instance.DeleteLocalData(_survey, primaryKeyValue, false);
                            ActiveToast.Display(GetString(Resource.String.DeleteLocalDataSucces), ToastLength.Short);
                            // The row leaves both the DataTable and the grid collection, so table
                            // and grid indexes keep lining up for later selections.
                            _dataTable.Rows.Remove(dr);
                            (sfDataGrid.ItemsSource as ObservableCollection<object>).RemoveAt(sfDataGrid.SelectedIndex - 1);
                            // With SelectedIndex at -1, the direct call with null arguments hides
                            // upload and delete again.
                            sfDataGrid.SelectedIndex = -1;
                            SfDataGrid_SelectionChanged(this, null);
                        }
                    }
                }
            });

            dialogBuilder.SetNegativeButton(GetString(Resource.String.No), delegate (object o, DialogClickEventArgs e)
            {
                // The cancel text, survey name and canceled text are joined, ending in a full
                // stop.
                ActiveToast.Display(this.GetString(Resource.String.DeleteLocalDataCancel) + surveyInfo.Name + " " + this.GetString(Resource.String
                .operationCanceled) + ".", ToastLength.Short);
            });

            // The dialog can only be closed through one of its two buttons.
            dialogBuilder.SetCancelable(false);
            dialogBuilder.SetIcon(Resource.Drawable.icon);
            dialogBuilder.Create().Show();
        }

        /// <summary>
        /// Data entry is always offered; upload needs a selected row, and delete also needs the
        /// data to have a primary key. The event arguments are not read, which lets OnStart and the
        /// delete handler call this with null.
        /// </summary>
        private void SfDataGrid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            caseContextToolbar.Menu.FindItem(Resource.Id.action_dep).SetVisible(true);
            caseContextToolbar.Menu.FindItem(Resource.Id.action_upload).SetVisible(sfDataGrid.SelectedIndex > -1);
            caseContextToolbar.Menu.FindItem(Resource.Id.action_delete).SetVisible(sfDataGrid.SelectedIndex > -1 && _hasPK);
        }
        #endregion
        /// <summary>
        /// For each primary key field it finds that field's KeyValue column, copies the row's value
        /// into the field and appends the field's parameter string, comma separated; fields without
        /// a matching column are skipped. Without a primary key it only checks that a FormID column
        /// exists and returns an empty string.
        /// </summary>
        private static string GetKeyValue(DataRow dr, IKey primaryKey, SchemaTable schemaTable)
        {
            var keyValueBuilder = new StringBuilder();
            ColumnInfo columnInfo = null;
            if (primaryKey != null)
            {
                foreach (var field in primaryKey.Fields)
                {
                    if (field != null)
                    {
                        columnInfo = schemaTable.GetColumnInfoForField(field.FullName, ColumnTypeEnum.KeyValue) as ColumnInfo;
                        if (columnInfo != null)
                        {
                            var dataColumn = dr[schemaTable.GetColumnIndex(field.FullName, ColumnTypeEnum.KeyValue, columnInfo.FunctionType)];
                            if (dataColumn != null)
                            {
                                // A comma goes before every value but the first: fields holding 12
                                // and 7 give "12,7".
                                if (!string.IsNullOrEmpty(keyValueBuilder.ToString()))
                                {
                                    keyValueBuilder.Append(",");
                                }
                                // The raw column value passes through the field, so the appended
                                // text is formatted by the field's own type.
                                DataRecordHelper.SetValue(field, dataColumn);
                                var value = DataRecordHelper.GetParameterFieldValueString(field);
                                keyValueBuilder.Append(string.Format("{0}", value));
                            }
                        }
                    }
                    else
                    {
                        throw new ArgumentNullException(string.Format("Could not find column for primary key field {0}", field.FullName));
                    }
                }
            }
            else
            {
                // With a FormID column present, the empty builder is returned; callers treat an
                // empty result as no key value.
                columnInfo = schemaTable.GetFirstColumnByType(ColumnTypeEnum.FormID) as ColumnInfo;
                if (columnInfo == null)
                {
                    throw new ArgumentNullException("Could not find FormID column");
                }
            }
            return keyValueBuilder.ToString();
        }

        /// <summary>
        /// Reloads the cases every time the activity becomes visible, so changes made during data
        /// entry appear on return. GetData must run first because it creates the connection used on
        /// the next line.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            this.GetData();

            IKey pk = GetPrimaryKey(_blaiseConnection.GetDataRecord());
            _hasPK = pk != null;
            this.SfDataGrid_SelectionChanged(this, null);
        }

        /// <summary>
        /// Unsubscribes this activity from any existing global controller and drops it, then
        /// creates a new controller bound to this activity and subscribes again. Unsubscribing
        /// first keeps the old controller from calling back into these handlers.
        /// </summary>
        private void CreateDepController(BlaiseTokens securityTokens)
        {
            if (Globals.DepControllerAndroid != null)
            {
                Globals.DepControllerAndroid.OnQuestionnaireEnd -= controller_OnQuestionnaireEnd;
                Globals.DepControllerAndroid.OnQuestionnaireAborted -= controller_OnQuestionnaireAborted;
                Globals.DepControllerAndroid.OnSetVisibilityActivityIndicator -= controller_OnSetVisibilityActivityIndicator;
                Globals.DepControllerAndroid.OnSetVisibilityKeyboard -= controller_OnSetVisibilityKeyboard;

                Globals.DepControllerAndroid = null;
            }

            // After the block above this is true on every call, so each data entry start gets a
            // new controller.
            if (Globals.DepControllerAndroid == null)
            {
                Globals.DepControllerAndroid = new DepControllerAndroid(this, null);

                var controller = Globals.DepControllerAndroid;

                controller.OnQuestionnaireEnd += controller_OnQuestionnaireEnd;
                controller.OnQuestionnaireAborted += controller_OnQuestionnaireAborted;
                controller.OnSetVisibilityActivityIndicator += controller_OnSetVisibilityActivityIndicator;
                controller.OnSetVisibilityKeyboard += controller_OnSetVisibilityKeyboard;
            }
        }

        /// <summary>
        /// Only Hide is acted on, and only while the global context is a SurveyActivity; Show and
        /// other contexts are ignored.
        /// </summary>
        private void controller_OnSetVisibilityKeyboard(object sender, VisibilityEventArgs e)
        {
            if (e != null)
            {
                switch (e.VisibilityType)
                {
                    case VisibilityType.Hide:
                        if (Globals.Context is SurveyActivity)
                        {
                            (Globals.Context as SurveyActivity).CloseSoftKeyboard();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Forwards showing or hiding of the activity indicator to the current SurveyActivity; with
        /// any other context nothing happens.
        /// </summary>
        private void controller_OnSetVisibilityActivityIndicator(object sender, VisibilityEventArgs e)
        {
            if (e != null)
            {
                switch (e.VisibilityType)
                {
                    case VisibilityType.Show:
                        if (Globals.Context is SurveyActivity)
                        {
                            (Globals.Context as SurveyActivity).ShowActivityIndicator();
                        }
                        break;
                    case VisibilityType.Hide:
                        if (Globals.Context is SurveyActivity)
                        {
                            (Globals.Context as SurveyActivity).HideActivityIndicator();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Closes the current survey screen on abort unless its layout is on the exit page; with no
        /// render state the screen is left open.
        /// </summary>
        private void controller_OnQuestionnaireAborted(object sender, EventArgs e)
        {
            var renderState = Globals.DepControllerAndroid.RenderState;
            if (renderState != null &&
                renderState.LayoutModelState != null &&
                renderState.LayoutModelState.ActivePageKind != Layout.Shared.PageKind.Exit)
            {
                Util.FinishActivity(Globals.Context as Activity);
            }

        }

        /// <summary>
        /// If the survey syncs when connected, is installed on the client and the device has mobile
        /// data or wifi, the whole survey is uploaded in the background with a null filter. The
        /// survey screen is then closed unless its layout is on an edit data page. Errors in either
        /// step are shown as a dialog.
        /// </summary>
        private void controller_OnQuestionnaireEnd(object sender, EventArgs e)
        {
            var surveyInfo = Globals.DepControllerAndroid.ActiveSurveyInfo;
            try
            {
                if (surveyInfo.SyncDataWhenConnected &&
                    surveyInfo.SurveyState == SurveyState.InstalledOnClient)
                {
                    if (Globals.NetworkState == NetworkState.ConnectedData ||
                        Globals.NetworkState == NetworkState.ConnectedWifi)
                    {
                        // The upload runs on the thread pool; its errors reach the screen through
                        // Handle_DisplayProgress, which moves the work to the UI thread.
                        System.Threading.ThreadPool.QueueUserWorkItem(o =>
                        {
                            if (surveyInfo != null)
                            {
                                try
                                {
                                    AdminLogic.Instance.UploadData(surveyInfo, null);
                                }
                                catch (Exception ex)
                                {
                                    this.Handle_DisplayProgress(this, new ProgressMessageEventArgs
                                    {
                                        Message = ex.Message,
                                        Exception = ex,
                                        DisplayKind = MessageDisplayKind.Dialog
                                    });
                                }
                            }
                        });
                    }
                }

                var renderState = Globals.DepControllerAndroid.RenderState;
                if (renderState != null &&
                    renderState.LayoutModelState != null &&
                    renderState.LayoutModelState.ActivePageKind != Layout.Shared.PageKind.EditData)
                {
                    Util.FinishActivity(Globals.Context as Activity);
                }
            }
            catch (Exception ex)
            {
                this.Handle_DisplayProgress(this, new ProgressMessageEventArgs
                {
                    Message = ex.Message,
                    Exception = ex,
                    DisplayKind = MessageDisplayKind.Dialog
                });
            }
        }

        /// <summary>
        /// Starts from the event's message; for a WebException the exception's own message follows
        /// on a new line, so "Upload failed" plus the network error text gives two lines.
        /// </summary>
        private string CreateProgressMessage(ProgressMessageEventArgs e)
        {
            StringBuilder message = new StringBuilder();

            if (!string.IsNullOrEmpty(e.Message))
            {
                message.Append(e.Message);
            }

            if (e.Exception is WebException)
            {
                message.AppendLine();
                message.Append(e.Exception.Message);
            }
            return message.ToString();
        }

        /// <summary>
        /// All work is posted through RunOnUiThread, so worker threads such as the background
        /// upload can call this. Nothing is shown when the message is empty, unless the kind is
        /// Progress.
        /// </summary>
        private void Handle_DisplayProgress(object sender, ProgressMessageEventArgs e)
        {
            this.RunOnUiThread(delegate {
                string message = this.CreateProgressMessage(e);

                if (!string.IsNullOrEmpty(e.Message) || e.DisplayKind == MessageDisplayKind.Progress)
                {
                    switch (e.DisplayKind)
                    {
                        case MessageDisplayKind.Dialog:
                            // The global context is preferred so the dialog appears over whatever
                            // screen is current, such as the survey screen; otherwise an Activity
                            // sender is used, and failing that this activity.
                            var ctx = Globals.Context;
                            if(ctx == null)
                            {
                                if (sender is Activity)
                                {
                                    ctx = sender as Activity;
                                }
                                else
                                {
                                    ctx = this;
                                }
                            }

                            Android.App.AlertDialog.Builder dialogBuilder = new Android.App.AlertDialog.Builder(ctx, Resource.Style.AppCompatAlertDialogStyle);
                            dialogBuilder.SetTitle("Info");
                            dialogBuilder.SetMessage(message);
                            dialogBuilder.SetCancelable(false);
                            // The OK button only closes the dialog.
                            dialogBuilder.SetPositiveButton("OK", delegate (object o, DialogClickEventArgs args)
                            {

                            });
                            dialogBuilder.Show();
                            break;

                        case MessageDisplayKind.Short:
                            ActiveToast.Display(message, ToastLength.Short);
                            break;

                        case MessageDisplayKind.Long:
                            ActiveToast.Display(message, ToastLength.Long);
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Called by Util.StartSurvey with the outcome; a failure shows a long toast on the UI
        /// thread, and any exception while showing it is swallowed.
        /// </summary>
        private void Handle_NotifyInitParkResult(bool succeeded)
        {
            this.RunOnUiThread(delegate
            {
                try
                {
                    if (!succeeded)
                    {
                        Android.Widget.Toast.MakeText(this, this.GetString(Resource.String.messageParkFailed), Android.Widget.ToastLength.Long).Show();
                    }
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Collects the fields of every key except trigram keys, indexed by full name; a field
        /// shared by several keys is kept once, from the first key that lists it.
        /// </summary>
        private static Dictionary<string, IFieldData> GetPrimaryAndSecondaryKeyFields(IDataRecord dataRecord)
        {
            Dictionary<string, IFieldData> result = new Dictionary<string, IFieldData>();

            foreach (var key in dataRecord.Keys)
            {
                if (key.Definition.Kind != KeyKind.Trigram)
                {
                    foreach (var field in key.Fields)
                    {
                        if (!result.ContainsKey(field.FullName))
                        {
                            result.Add(field.FullName, field);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first key whose definition kind is Primary, or null; that null is what
        /// _hasPK and the upload and delete branches test.
        /// </summary>
        private static IKey GetPrimaryKey(IDataRecord dataRecord)
        {
            foreach (var key in dataRecord.Keys)
            {
                if (key.Definition.Kind == KeyKind.Primary)
                {
                    return key;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects the fields of primary keys by full name, keeping each name once;
        /// GetFieldSelection uses the result as the fixed start of the field list.
        /// </summary>
        private static Dictionary<string, IField> GetPrimaryKeyFields(IDataRecord dataRecord)
        {
            Dictionary<string, IField> result = new Dictionary<string, IField>();

            foreach (var key in dataRecord.Keys)
            {
                if (key.Definition.Kind == KeyKind.Primary)
                {
                    foreach (var field in key.Fields)
                    {
                        if (!result.ContainsKey(field.FullName))
                        {
                            result.Add(field.FullName, field);
                        }
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Does nothing when _survey is null. The data file is opened and the field selection fixed
        /// only on the first call; every call reloads the table with those fields. When no table
        /// comes back, the grid keeps the rows it already shows.
        /// </summary>
        private void GetData()
        {
            if (_survey != null)
            {
                _dataTable = null;
                if (_blaiseConnection == null)
                {
                    string dataFileName = AdminLogic.Instance.GetDataFileName(_survey);

                    _blaiseConnection = new BlaiseConnection(dataFileName);
                    _selectedFields = this.GetFieldSelection();
                }

                _dataTable = AdminLogic.Instance.GetData(_survey, _selectedFields, null, null, true);

                if (_dataTable != null)
                {
                    SetItemsSource(_dataTable, this.sfDataGrid);
                }
            }
        }

        /// <summary>
        /// Gets a selection of fields to put into a DataTable for listing instruments in a flat view
        /// </summary>
        private string[] GetFieldSelection(int maxFieldCount = 10)
        {
            // A blank record of the data model; ExecuteRules runs before the data fields are
            // listed, so the fields offered are those of the record after its rules.
            var record = DataFactory.CreateRecord(this._blaiseConnection.DataModel);

            Dictionary<string, IField> selectedFieldDictionary = GetPrimaryKeyFields(record);

            // Primary key fields are always kept, even beyond maxFieldCount; other fields fill the
            // remaining slots in order, so two key fields with the default of 10 leave room for 8
            // more. A negative maxFieldCount returns only the key fields.
            if (maxFieldCount > -1)
            {
                record.ExecuteRules();

                foreach (var field in record.Fields.GetAllDataFields())
                {
                    if (selectedFieldDictionary.Count >= maxFieldCount)
                    {
                        break;
                    }

                    if (!selectedFieldDictionary.ContainsKey(field.FullName))
                    {
                        selectedFieldDictionary.Add(field.FullName, field);
                    }
                }
            }
            return selectedFieldDictionary.Keys.ToArray();
        }

        /// <summary>
        /// Runs on the UI thread. Columns are built only on the first load, when the grid has none,
        /// from the schema table, skipping data stream columns. Each row becomes an instance of a
        /// class named RowInfo plus a number, whose string properties Data1, Data2 and so on
        /// receive the row's values.
        /// </summary>
        private void SetItemsSource(System.Data.DataTable dataTable, SfDataGrid dataGrid)
        {
            this.RunOnUiThread(delegate
            {
                dataGrid.SelectionMode = Syncfusion.SfDataGrid.SelectionMode.Multiple;
                if (dataGrid.ItemsSource == null)
                {
                    dataGrid.ItemsSource = rowsInfo;
                }
                int i = 0;
                bool isBlobType = false;
                var dataRecord = this._blaiseConnection.GetDataRecord();
                if (dataTable.ExtendedProperties.ContainsKey("SchemaTable"))
                {
                    var schemaTable = dataTable.ExtendedProperties["SchemaTable"] as SchemaTable;

                    if (dataGrid.Columns.Count == 0)
                    {
                        dataGrid.Columns.Clear();
                        foreach (var columnInfo in schemaTable.Columns.Values)
                        {
                            if (columnInfo.ColumnType == ColumnTypeEnum.DataStream)
                            {
                                isBlobType = true;
                            }
                            else
                            {
                                GridTextColumn infoColumnMessage = new GridTextColumn();
                                // Before any data stream column, schema position i maps to
                                // Data{i+1}; after one, to Data{i}, so the stream uses no
                                // property. For schema [key, stream, name], key maps to Data1 and
                                // name to Data2.
                                infoColumnMessage.MappingName = string.Format("Data{0}", !isBlobType ? i + 1 : i);
                                infoColumnMessage.HeaderText = columnInfo.ColumnName;
                                infoColumnMessage.TextAlignment = Android.Views.GravityFlags.Left | Android.Views.GravityFlags.Center;

                                if (!string.IsNullOrEmpty(columnInfo.FieldName))
                                {
                                    try
                                    {
                                        var thisField = dataRecord.GetField(columnInfo.FieldName) as IDataField;
                                        if (thisField != null)
                                        {
                                            DataType dataType = thisField.Value.DataType;
                                            // Integer and real fields are right aligned; a failing
                                            // field lookup leaves the left alignment set above.
                                            if ((dataType == DataType.Integer) || (dataType == DataType.Real))
                                            {
                                                infoColumnMessage.TextAlignment = Android.Views.GravityFlags.Right | Android.Views.GravityFlags.Center;
                                            }
                                        }
                                    }
                                    catch { }
                                }
                                dataGrid.Columns.Add(infoColumnMessage);
                            }
                            i++;
                        }
                    }

                    // The class is chosen by the table's column count minus one, so a table of 5
                    // columns selects RowInfo4 with Data1 to Data4.
                    var rowInfoClassName = string.Format("PritaNor.Blaise.Runtime.DepAndroid2.RowInfo{0}", dataTable.Columns.Count - 1);
                    var rowInfoType = Type.GetType(rowInfoClassName);
                    rowsInfo.Clear();
                    foreach (DataRow dr in dataTable.Rows)
                    {
                        i = 0;
                        isBlobType = false;
                        var rowInfo = Activator.CreateInstance(rowInfoType);
                        foreach (var columnInfo in schemaTable.Columns.Values)
                        {
                            if (columnInfo.ColumnType == ColumnTypeEnum.DataStream)
                            {
                                isBlobType = true;
                            }
                            else
                            {
                                var propertyName = string.Format("Data{0}", !isBlobType ? i + 1 : i);
                                // dr[i] uses the schema position as the DataTable column index, so
                                // both must list columns in the same order; Convert.ToString turns
                                // DBNull into an empty string.
                                rowInfoType.GetProperty(propertyName)
                                    .SetValue(rowInfo, Convert.ToString(dr[i]), null);

                            }
                            i++;
                        }

                        rowsInfo.Add(rowInfo);
                    }
                }
            });
        }

        /// <summary>
        /// Puts the survey's id and name into the extras that OnCreate reads.
        /// </summary>
        public static Intent CreateIntent(Activity context, SurveyInfo survey)
        {
            var intent = new Intent(context, typeof(BrowserActivity));
            intent.PutExtra("InstrumentId", survey.Id);
            intent.PutExtra("InstrumentName", survey.Name);
            return intent;
        }

        /// <summary>
        /// The Up button navigates to the parent using this activity's intent; navigation errors
        /// are ignored and the item still counts as handled.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                try
                {
                    NavUtils.NavigateUpTo(this, this.Intent);
                }
                catch { }

                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
