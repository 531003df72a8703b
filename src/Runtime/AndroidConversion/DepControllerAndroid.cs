/*
 * Hosts a survey data-entry session on Android by extending the shared controller base class and
 * turning its pages into Android views inside a host container. The constructor builds object
 * pools and publishes them, along with the context and display metrics, through the static Helper,
 * so every control built by the Android control factory shares them. Building a page runs in this
 * order: GetParentControl records the first grid or panel as the main control and wraps it in a
 * gesture view in the host, AddChildControl drops measured controls into grid cells, and
 * FinalizePage resolves media, measures, arranges and creates the views. Callbacks from the base
 * class that touch views, such as page processing, local actions, property updates, focus and
 * clearing, are posted to the Activity's UI thread. The main control, the root wrapper, the
 * name-to-view map and the refresh flag are shared between these callbacks and are reset by
 * ForgetControls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.ControlsAndroid;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Rules;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.ClientLogicAsync;
using PritaNor.Blaise.Runtime.ClientLogicDirect;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using PritaNor.Blaise.Runtime.DataEntry.Shared.Controller;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Shared.App;
using Action = PritaNor.Blaise.Layout.Actions.Action;
using Path = System.IO.Path;
using EventHandler = System.EventHandler;
using Visibility = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Visibility;
using Util = PritaNor.Blaise.Layout.Measurement.Util;

namespace PritaNor.Blaise.Runtime.AndroidConversion
{
	public class DepControllerAndroid : MediumDepController
	{

		/// <summary>
		/// The gesture view that wraps the main control. It is created once in GetParentControl and
		/// added to the host container, returned by GetRootControl, and disposed in ForgetControls.
		/// </summary>
		private View _root;
		private ViewGroup _hostContainer;
		/// <summary>
		/// The first grid or panel handed to GetParentControl after a clear. It is the control that
		/// is measured and refreshed as the page, and it is set back to null by ForgetControls and
		/// Cleanup so the next page's first grid takes its place.
		/// </summary>
		private ViewGroup _mainControl = null;
		/// <summary>
		/// The container most recently returned by GetParentControl. It is kept when an
		/// unrecognised object is passed in.
		/// </summary>
		private ViewGroup _currentParent = null;
		/// <summary>
		/// Measured controls whose inline media and background images AddMediaElements resolves.
		/// ForgetControls replaces it with a new empty list, and AddMediaElements iterates it, so
		/// it needs a value before a page is finalized.
		/// </summary>
		private List<IMeasuredControl> _mediaControls = null;
		private Context _context;
		/// <summary>
		/// Converts host pixel sizes to density-independent units by dividing by Density.
		/// FinalizePage and FillDeviceFeatures refill it from the default display.
		/// </summary>
		private DisplayMetrics _displayMetrics = null;
		private RunMode _runMode;
		/// <summary>
		/// Page views keyed by control name or ID. Toggle visibility and FindByID read it, and the
		/// two reference-release threads walk its values.
		/// </summary>
		private Dictionary<string, View> _controlsInPage = new Dictionary<string, View>();
		private CultureInfo _currentCulture;
		/// <summary>
		/// Set by a toggle-visibility action while a batch of local actions runs, then read once
		/// afterwards so the page is laid out only once per batch.
		/// </summary>
		private bool _refreshPage;
		private TableControl _tableControl;
		/// <summary>
		/// Rows requested per lookup page. It is 15 unless LookupRowsPerPage is set.
		/// </summary>
		private int _lookupPageSize = 15;
		/// <summary>
		/// Typefaces keyed by font name without regard to case. SetEmbeddedFonts rebuilds it on
		/// each call.
		/// </summary>
		private Dictionary<string, Typeface> _embeddedFonts; 

		/// <summary>
		/// Recycled layout objects. RemoveReferences returns measured controls, columns and rows to
		/// these pools when a page is released.
		/// </summary>
		internal Pool<IMeasuredControl> MeasuredControlPool;
		internal Pool<RelativeLayout.LayoutParams> RelativeLayoutParamsPool;
		internal Pool<FrameLayout.LayoutParams> ScrollViewLayoutParamsPool;
		internal Pool<BlaiseLabel> BlaiseLabelPool;
		internal Pool<MeasuredColumn> ColumnPool;
		internal Pool<MeasuredRow> RowPool;

		/// <summary>
		/// The context is kept as an Activity because later code casts it back to Activity to reach
		/// the window manager, the UI thread and dialogs.
		/// </summary>
		public DepControllerAndroid(Context context, ViewGroup hostContainer) : base(new ControlFactoryAndroid(context))
		{
			_context = context as Activity;
			if (context == null)
			{
				throw new ArgumentOutOfRangeException("Context has to be assigned and must be an Activity");
			}
			_hostContainer = hostContainer;

			// Each pool is capped at 500 items, with Lazy loading and Circular access. Its factory
			// builds zero-size layout params, or rows and columns with no owner.
			RelativeLayoutParamsPool = new Pool<RelativeLayout.LayoutParams>(500,
				(p) => new RelativeLayout.LayoutParams(0, 0), LoadingMode.Lazy, AccessMode.Circular);
			ScrollViewLayoutParamsPool = new Pool<FrameLayout.LayoutParams>(500,
				(p) => new FrameLayout.LayoutParams(0, 0), LoadingMode.Lazy, AccessMode.Circular);
			ColumnPool = new Pool<MeasuredColumn>(500, (p) => new MeasuredColumn(null), LoadingMode.Lazy, AccessMode.Circular);
			RowPool = new Pool<MeasuredRow>(500, (p) => new MeasuredRow(null), LoadingMode.Lazy, AccessMode.Circular);
			
			// The display is read here so that Helper has metrics before any control measures
			// itself.
			_displayMetrics = new DisplayMetrics();
			(_context as Activity).WindowManager.DefaultDisplay.GetMetrics(_displayMetrics);

			// Helper is static, so these assignments share the context, pools and metrics with
			// every control the factory creates. A second controller instance would replace them
			// for all controls.
			Helper.Context = _context;
			Helper.RelativeLayoutParamsPool = RelativeLayoutParamsPool;
			Helper.ScrollViewLayoutParamsPool = ScrollViewLayoutParamsPool;
			Helper.ColumnPool = ColumnPool;
			Helper.RowPool = RowPool;
			Helper.DisplayMetrics = _displayMetrics;

			(this._controlFactory as ControlFactoryAndroid).DepControllerAndroid = this;

			base.LoginRequired += DepControllerAndroid_LoginRequired;
		}

		/// <summary>
		/// Relays the base class's login request to OnLoginRequired with empty arguments. Nothing
		/// happens when there is no subscriber.
		/// </summary>
		void DepControllerAndroid_LoginRequired(object sender, LoginRequiredEventArgs e)
		{
			if (this.OnLoginRequired != null)
			{
				this.OnLoginRequired(this, EventArgs.Empty);
			}
		}

		public event VisibilityEventHandler OnSetVisibilityActivityIndicator;
		public event VisibilityEventHandler OnSetVisibilityKeyboard;
		public event DisplayMessageEventHandler OnDisplayMessage;

		public event EventHandler OnLoginRequired;
		public event EventHandler OnLoginFailed;

		public PritaNor.Blaise.Shared.App.SurveyInfo ActiveSurveyInfo { get; set; }

		#region Overrides

		/// <summary>
		/// Setting Helper.EmbeddedFonts to null makes EmbeddedFontsNeeded report true again, so the
		/// fonts are fetched anew.
		/// </summary>
		protected override void ClearEmbeddedFonts()
		{
			Helper.EmbeddedFonts = null;
		}

		/// <summary>
		/// True until SetEmbeddedFonts installs a dictionary, even an empty one, and true again
		/// after ClearEmbeddedFonts.
		/// </summary>
		protected override bool EmbeddedFontsNeeded
		{
			get
			{
				return Helper.EmbeddedFonts == null;
			}
		}

		/// <summary>
		/// The current page's table control. ForgetControls sets it to null.
		/// </summary>
		internal TableControl TableControl
		{
			get { return _tableControl; }
			set { 
				if(_tableControl != null )
				{
					_tableControl = null;
				}

				this._tableControl = value;
			}
		}

		/// <summary>
		/// Any direction other than Right counts as a left swipe. The first gesture shortcut whose
		/// gesture matches, ignoring case, runs its actions and the search stops; later matches are
		/// ignored, and nothing happens when no shortcuts are defined.
		/// </summary>
		public void Swipe(SwipeDirection direction)
		{
			string gesture = direction == SwipeDirection.Right ? "SwipeRight" : "SwipeLeft";

			if (this.ShortcutDefinitions != null && this.ShortcutDefinitions.Shortcuts != null)
			{
				foreach (ShortcutDefinition sc in this.ShortcutDefinitions.Shortcuts)
				{
					if (sc.Kind == ShortcutKind.Gesture && string.Compare(sc.Gesture, gesture, true) == 0)
					{
						this.ExecuteActions(this, (sc.EventHandler as ActionsEventHandler).Actions);
						return;
					}
				}
			}
		}

		#endregion

		#region Internal Properties

		internal List<IMeasuredControl> MediaControls
		{
			get { return _mediaControls; }
		}

		/// <summary>
		/// The media cache under the name AddMediaElements uses to find bitmaps by URL.
		/// </summary>
		internal MediaElementDictionary MediaElements
		{
			get { return MediaCache; }
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// The host container is needed, because the survey cannot be the direct root element of the view.
		/// The host element can be a Frame or a Grid (the Grid is recommended), in which the survey
		/// elements have to be rendered
		/// </summary>
		public ViewGroup HostContainer
		{
			get { return _hostContainer; }
			set { _hostContainer = value; }
		}

		/// <summary>
		/// Gets/Sets the RunMode.
		/// </summary>
		public RunMode RunMode
		{
			get { return _runMode; }
			set { _runMode = value; }
		}

		/// <summary>
		/// A new page layout is triggered only when both the old and the new metrics exist and the
		/// pixel width or height differs. For example, going from 800x1280 to 1280x800 calls
		/// RefreshPage on the main control, while assigning null stores null without a refresh.
		/// </summary>
		public DisplayMetrics DisplayMetrics
		{
			get { return _displayMetrics; }
			set
			{
				bool resize = false;
				if (value != null && _displayMetrics != null)
				{
					resize = value.HeightPixels != _displayMetrics.HeightPixels || value.WidthPixels != _displayMetrics.WidthPixels;
				}
				_displayMetrics = value;
				if (resize)
				{
					RefreshPage(_mainControl);
				}
			}
		}

		public event ErrorOccurredHandler OnError;

		/// <summary>
		/// Exposes the base class's active control as a View; an active control that is not a View
		/// reads as null.
		/// </summary>
		public View ActiveControl
		{
			get { return this._activeControl as View; }
			set { this._activeControl = value; }
		}

		public Context Contextfthis
		{
			get { return _context; }
		}

		public ServerParkLogicManager ServerParkLogicManager
		{
			get
			{
				return _serverParkLogicManager;
			}
		}

		/// <summary>
		/// Removes the page's views by way of ForgetControls, which runs on the UI thread.
		/// </summary>
		public void Clear()
		{
			this.ForgetControls();
		}

		/// <summary>
		/// Drops the cached logic instances so the next load balancer works with fresh ones;
		/// CreateLoadBalancerLogic calls this first.
		/// </summary>
		public void ClearLogic()
		{
			_dataEntryLogic = null;
			_resourceLogic = null;
			_auditTrailLogic = null;
			_classificationLogic = null;
		}

		public MediaElementDictionary MediaCache
		{
			get
			{
				return base.MediaCache;
			}
		}

		#endregion
		/// <summary>
		/// Only controls that carry a measured control whose Visibility is Visible can take focus,
		/// so a control hidden by a toggle is skipped.
		/// </summary>
		protected override bool IsFocusable(IBindToDataObject inputControl)
		{
			return inputControl is IHasMeasuredControl &&
				((inputControl as IHasMeasuredControl).MeasuredControl).Visibility == Visibility.Visible;
		}

		static void SetCredentials(LoadBalancerLogicDirect loadBalancer, PritaNor.Blaise.Shared.App.SurveyInfo surveyInfo)
		{
			if (surveyInfo.SessionMode == SessionMode.NotSelected || surveyInfo.AuditTrailMode == AuditTrailMode.NotSelected)
			{
				var serverParkDefinition = AdminLogic.ServerManager.GetServerParkDefinition(surveyInfo.ServerPark);
				if (serverParkDefinition is IHasSessionMode || serverParkDefinition is IHasAuditTrailMode)
				{
					if (serverParkDefinition is IHasIsPublic)
					{
						if ((serverParkDefinition as IHasIsPublic).IsPublic)
						{
						}
						else
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Picks the load balancer by run mode. Direct first loads local server park definitions
		/// for the active survey. NotSelected uses an asynchronous external client. OnDemand and
		/// OnDemandData use an internal direct client with its first flag set. Any other mode gets
		/// a plain direct client. Any exception is logged and null is returned.
		/// </summary>
		protected override LoadBalancerLogic CreateLoadBalancerLogic(BlaiseTokens tokens)
		{
			try
			{
				this.ClearLogic();
				switch (this._runMode)
				{
					case RunMode.Direct:
						{
							// This step reads ActiveSurveyInfo.Name, so ActiveSurveyInfo must be
							// set before Direct mode starts; otherwise the exception lands in the
							// catch below.
							AdminLogic.ServerManager.LoadLocalServerParkDefinitions(this.ActiveSurveyInfo.Name);
							return new LoadBalancerLogicDirect(PritaNor.Blaise.Runtime.ClientLogic.ClientType.Android);
						}
					case RunMode.NotSelected:
						{
							return new LoadBalancerLogicAsync(PritaNor.Blaise.Runtime.ClientLogic.ClientType.Android,
								PritaNor.Blaise.Runtime.ClientLogic.ClientLocation.External,
								PritaNor.Blaise.Runtime.ClientLogic.ClientPreferredBinding.None, null);
						}
					case RunMode.OnDemandData:
					case RunMode.OnDemand:
						{
							var direct = new LoadBalancerLogicDirect(true, PritaNor.Blaise.Runtime.ClientLogic.ClientType.Android,
								PritaNor.Blaise.Runtime.ClientLogic.ClientLocation.Internal,
								PritaNor.Blaise.Runtime.ClientLogic.ClientPreferredBinding.None);
							DepControllerAndroid.SetCredentials(direct, this.ActiveSurveyInfo);
							return direct;
						}
					default:
						{
							return new LoadBalancerLogicDirect(PritaNor.Blaise.Runtime.ClientLogic.ClientType.Android);
						}
				}
			}
			catch (Exception ee)
			{
				Log.Debug("BlaiseDep->ERROR", " ERROR launch Load Balancer : \n" + ee.Message);
				return null;
			}

		}

		/// <summary>
		/// The factory's text direction is refreshed from the current layout state before the root
		/// is handed out. The root stays null until a grid or panel has passed through
		/// GetParentControl.
		/// </summary>
		public override object GetRootControl()
		{
			if (base.RenderState != null)
			{
				(_controlFactory as ControlFactoryAndroid).IsLeftToRight = Util.IsLeftToRight(base.RenderState.LayoutModelState);
			}
			return _root;
		}

		protected override void SetMediaUrls(Dictionary<string, Dictionary<string, string>> urls, object userState)
		{
			throw new NotImplementedException("SetMediaUrls");
		}

		#region LocalActions

		/// <summary>
		/// The indicator flag ends up with the value set by the last action that decides it.
		/// Navigation-type kinds set it to true, SetDeviceFeatures and SetStyle set it to false,
		/// and other kinds leave it alone. For example, [NextPage, SetStyle] hides the indicator
		/// and [SetStyle, NextPage] shows it. An empty sequence hides the indicator and still
		/// reaches the base class.
		/// </summary>
		public override void ExecuteActions(object sender, IEnumerable<Action> actions, string controlId = null)
		{
			bool showIndicator = false;
			Activity activity = _context as Activity;
			if (activity == null)
			{
				Log.Debug("BlaiseDep", "Context in DepController null");
				return;
			}
			foreach (Action action in actions)
			{
				//if result page then only finish
				if (base.RenderState != null && base.RenderState.LayoutModelState != null
					&& base.RenderState.LayoutModelState.ActivePageKind == PageKind.Result)
				{
					if (action.Kind == ActionKind.Finish)
					{
						activity.Finish();
					}

					return; // in result page nothing to do here, hence return
				}
				if (action.Kind == ActionKind.Finish ||
					action.Kind == ActionKind.Quit ||
					action.Kind == ActionKind.SuppressSignal ||
					action.Kind == ActionKind.GotoField ||
					action.Kind == ActionKind.GotoGroup ||
					action.Kind == ActionKind.NextPage ||
					action.Kind == ActionKind.ToggleVisibility ||
					action.Kind == ActionKind.GotoUri)
				{
					showIndicator = true;
				}
				else if (action.Kind == ActionKind.SetDeviceFeatures ||
					action.Kind == ActionKind.SetStyle)
				{
					showIndicator = false;
				}
			}
			// The keyboard-hide event is raised before the indicator event and before the actions
			// run.
			CloseSoftKeyboard();
			if (_context is Activity)
			{
				if (OnSetVisibilityActivityIndicator != null)
				{
					OnSetVisibilityActivityIndicator(this, new VisibilityEventArgs(showIndicator ? VisibilityType.Show : VisibilityType.Hide));
				}
				// The base class runs the actions only after subscribers have been told whether to
				// show the indicator.
				base.ExecuteActions(sender, actions, controlId);
			}
		}

		/// <summary>
		/// The whole batch runs on the UI thread. Because of that, RunOnUiThread calls made by a
		/// toggle action inside it run at once, so _refreshPage is already set when it is checked
		/// after the base class returns.
		/// </summary>
		protected override void ExecuteLocalActions(object sender, List<Action> localActions)
		{
			Activity activity = _context as Activity;
			if (activity != null)
			{
				activity.RunOnUiThread(new System.Action(() =>
				{
					_refreshPage = false;
					base.ExecuteLocalActions(sender, localActions);
					if (_refreshPage)
					{
						((_mainControl as IHasMeasuredControl).MeasuredControl as MeasuredGrid).ResetMeasures();
						RefreshPage(_mainControl);
						// Cleared so that the next batch starts with no pending refresh.
						_refreshPage = false;
					}
				}));
			}

		}
		#endregion

		/// <summary>
		/// Looks up the view by control name. Visible becomes Hidden, and any other state becomes
		/// Visible; the Android view then follows as Visible or Invisible. The refresh flag is set
		/// whenever a view was found, even one without a measured control. Nothing happens without
		/// a main control or a matching name.
		/// </summary>
		protected override void ExecuteLocalAction(object sender, ToggleVisibilityAction toggleVisibilityAction)
		{
			if (this._mainControl != null)
			{
				Activity activity = this._context as Activity;
				if (activity != null)
				{
					activity.RunOnUiThread(() =>
					{
						View view = null;
						_controlsInPage.TryGetValue(toggleVisibilityAction.ControlName.TypedValue, out view);
						if (view != null)
						{
							IMeasuredControl measuredControl = (view as IHasMeasuredControl).MeasuredControl;
							if (measuredControl != null)
							{
								if (measuredControl.Visibility == Visibility.Visible)
								{
									measuredControl.Visibility = Visibility.Hidden;
								}
								else
								{
									measuredControl.Visibility = Visibility.Visible;
								}

								Visibility visibility = measuredControl.Visibility;
								if (visibility == Visibility.Visible)
								{
									view.Visibility = ViewStates.Visible;
								}
								else
								{
									view.Visibility = ViewStates.Invisible;
								}
							}
							this._refreshPage = true;
						}
					});
				}
			}
		}

		/// <summary>
		/// The URI text is first tried as a package name, so an installed app with that package is
		/// launched. A URI with no launch intent, such as a web address, goes to an ACTION_VIEW
		/// intent instead.
		/// </summary>
		protected override void ExecuteLocalAction(object sender, GotoUriAction gotoUriAction)
		{
			Activity activity = Helper.Context as Activity;
			if (activity == null)
			{
				return;
			}
			try
			{
				Android.Net.Uri uri = Android.Net.Uri.Parse(gotoUriAction.Uri.TypedValue);
				Intent intent = Helper.Context.PackageManager.GetLaunchIntentForPackage(uri.ToString());
				if (intent != null)
					activity.StartActivity(intent);
				else
				{
					Intent i = new Intent(Intent.ActionView, uri);
					activity.StartActivity(i);
				}
			}
			catch (Exception ex)
			{
				if (OnDisplayMessage != null)
				{
					OnDisplayMessage(this, new DisplayMessageEventArgs(this._context.GetString(Resource.String.NotAbleStartURI) + ex.Message));

				}
			}
		}

		/// <summary>
		/// Only raises the event; the host is expected to hide the keyboard, and nothing happens
		/// without a subscriber.
		/// </summary>
		void CloseSoftKeyboard()
		{
			if (OnSetVisibilityKeyboard != null)
			{
				OnSetVisibilityKeyboard(this, new VisibilityEventArgs(VisibilityType.Hide));
			}
		}

		/// <summary>
		/// After a clear, the first grid or panel becomes the main control. Later grids and panels,
		/// and parallel tabs, only become the current parent. Any other object leaves the current
		/// parent unchanged, and that parent is returned.
		/// </summary>
		protected override object GetParentControl(object grid)
		{
			if (grid is BlaiseGrid || grid is BlaisePanel)
			{
				if (_mainControl == null)
				{
					_mainControl = grid as ViewGroup;
					_currentParent = _mainControl;


					// The wrapper fills the host. ForgetControls disposes it and sets it to null,
					// so each newly built page adds a fresh wrapper to the host container.
					if (_root == null)
					{
						_root = new GestureRecognizerView(_context, _mainControl, this);
						_root.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
						_hostContainer.AddView(_root);
					}
				}
				_currentParent = grid as ViewGroup;
			}
			else if (grid is BlaiseParallelTabs)
			{
				_currentParent = (grid as BlaiseParallelTabs);
			}

			return _currentParent;
		}

		/// <summary>
		/// The child's measured control goes into the parent grid's cell at its column and row (the
		/// cell is made by its first child); the views come from the cells when the grid creates its
		/// view. The root and controls without a measured grid get nothing.
		/// </summary>
		protected override void AddChildControl(object parentControl, object childControl, IBaseControl control, int? rowIndex)
		{
			var parent = parentControl as IHasMeasuredControl;
			var child = childControl as IHasMeasuredControl;
			if (parent == null || child == null || !(parent.MeasuredControl is MeasuredGrid))
			{
				return;
			}
			var grid = parent.MeasuredControl as MeasuredGrid;
			var measuredControl = child.MeasuredControl;
			// An explicit row index overrides the control's own. For example, a control at column
			// 1, row 2 passed with rowIndex 5 lands in Cells[1,5], and an existing cell there is
			// reused.
			int row = rowIndex ?? measuredControl.RowIndex;
			MeasuredGridCell cell = grid.Cells[measuredControl.ColumnIndex, row];
			if (cell == null)
			{
				cell = new MeasuredGridCell();
				grid.Cells[measuredControl.ColumnIndex, row] = cell;
			}
			cell.Controls.Add(measuredControl);
			measuredControl.Parent = grid;
		}

		/// <summary>
		/// Runs on a new thread that is not awaited, so the method returns at once. Each measured
		/// control is cut loose from its base control, panel and parent. Grids hand their columns
		/// and rows back to the pools and empty both lists; any other measured control goes back to
		/// MeasuredControlPool.
		/// </summary>
		internal void RemoveReferences()
		{
			new System.Threading.Thread(new System.Threading.ThreadStart(() =>
			{
				IMeasuredControl measuredControl = null;
				foreach (View view in _controlsInPage.Values)
				{
					measuredControl = (view as IHasMeasuredControl).MeasuredControl;
					if (measuredControl != null)
					{
						measuredControl.BaseControl = null;
						measuredControl.Panel = null;
						measuredControl.Parent = null;
						if (measuredControl is MeasuredGrid)
						{
							MeasuredGrid measuredGrid = measuredControl as MeasuredGrid;
							foreach (MeasuredColumn column in measuredGrid.Columns)
							{
								ColumnPool.Release(column);
							}
							measuredGrid.Columns.Clear();
							foreach (MeasuredRow row in measuredGrid.Rows)
							{
								RowPool.Release(row);
							}
							measuredGrid.Rows.Clear();
						}
						else
						{
							this.MeasuredControlPool.Release(measuredControl);
						}
					}
				}
			})).Start();
		}

		/// <summary>
		/// A lighter version of RemoveReferences that only clears each measured control's
		/// BaseControl link on a background thread. FinalizePage starts it after a page is
		/// finalized when the indicator event has subscribers.
		/// </summary>
		internal void RemoveBaseControlReferences()
		{
			new System.Threading.Thread(new System.Threading.ThreadStart(() =>
			{
				foreach (View view in _controlsInPage.Values)
				{
					var measuredControl = (view as IHasMeasuredControl).MeasuredControl;
					if (measuredControl != null)
					{
						measuredControl.BaseControl = null;
					}
				}

			})).Start();
		}

		/// <summary>
		/// Resets the maps and page references on the caller's thread. Unlike ForgetControls, it
		/// neither removes views from the host nor disposes the main control or the root.
		/// </summary>
		internal void Cleanup()
		{
			_controlsInPage.Clear();
			base.ForgetControls();
			_root = null;
			_mainControl = null;
			_currentParent = null;
		}


		/// <summary>
		/// Acts only while IsActiveSurvey holds, that is, not on a result, edit-codes or
		/// classification page. The session is interrupted first, then the views are cleared.
		/// </summary>
		public void Quit()
		{
			if (IsActiveSurvey)
			{
				this.InterruptSession();
				this.ForgetControls();
			}
		}

		/// <summary>
		/// Takes the page's views out of the container, nested containers first.
		/// </summary>
		private void CleanUpControl(ViewGroup container)
		{
			if (container == null)
			{
				return;
			}
			// Nested containers are emptied first, while they can still be reached as children of
			// this container.
			for (int i = 0; i < container.ChildCount; i++)
			{
				this.CleanUpControl(container.GetChildAt(i) as ViewGroup);
			}
			container.RemoveAllViews();
		}

		/// <summary>
		/// Posted to the UI thread because it removes views from the host. The host container
		/// itself stays, so the next page's GetParentControl adds a new root to it. The media list
		/// is replaced with an empty one so AddMediaElements can iterate it.
		/// </summary>
		protected override void ForgetControls()
		{
			Activity activity = this._context as Activity;
			if (activity != null)
			{
				activity.RunOnUiThread(new System.Action(() =>
				{
					this.CleanUpControl(this._hostContainer);
					this._controls.Clear();
					_controlsInPage.Clear();
					base.ForgetControls();
					_currentParent = null;
					if (_mainControl != null)
					{
						_mainControl.Dispose();
					}
					_mainControl = null;
					if (_root != null)
					{
						_root.Dispose();
					}
					_root = null;
					_mediaControls = null;
					_mediaControls = new List<IMeasuredControl>();
					_tableControl = null;
				}));
			}
		}

		#region Completepage

		/// <summary>
		/// Returns one tab per level; for example, 3 gives three tabs, and 0 or a negative level
		/// gives an empty string.
		/// </summary>
		private String GetIdent(int level)
		{
			StringBuilder result = new StringBuilder();
			for (var i = 0; i < level; i++)
			{
				result.Append("\t");
			}
			return result.ToString();
		}

		/// <summary>
		/// For text views, each media key is a character index in the control's spannable text. The
		/// bitmap found under the element's URL replaces that one character as an ImageSpan aligned
		/// to the bottom. The size comes from the element's Width and Height, or the bitmap's own
		/// size when they are empty, multiplied by the display density. For example, Width "20" at
		/// density 2 gives 40 pixels.
		/// </summary>
		private void AddMediaElements()
		{
			foreach (IMeasuredControl measuredControl in _mediaControls)
			{
				//Media in text (label and titles). inner text
				if (measuredControl.View is IMediaControl)
				{
					IMediaControl mediaControl = measuredControl.View as IMediaControl;
					if (measuredControl.View is TextView)
					{
						TextView view = measuredControl.View as TextView;
						foreach (var item in mediaControl.Media.Keys)
						{
							MediaElement element = mediaControl.Media[item];
							if (MediaElements.ContainsKey(element.Url))
							{
								Bitmap bitmap = AndroidConverter.GetBitmap(MediaElements, element.Url, 0, 0);// bitmap resize later
								if (bitmap != null)
								{
									//text size
									int width = string.IsNullOrEmpty(element.Width) ? bitmap.Width : int.Parse(element.Width);
									int height = string.IsNullOrEmpty(element.Height) ? bitmap.Height : int.Parse(element.Height);
									//adjust to pixel density,
									width = System.Convert.ToInt32(width * Helper.DisplayMetrics.Density);
									height = System.Convert.ToInt32(height * Helper.DisplayMetrics.Density);

									BitmapDrawable bitmapDrawable = new BitmapDrawable(Bitmap.CreateScaledBitmap(bitmap, width, height, true));
									bitmapDrawable.SetBounds(0, 0, width, height);
									ImageSpan img = new ImageSpan(bitmapDrawable, SpanAlign.Bottom);
									mediaControl.StringBuilder.SetSpan(img, item, item + 1, SpanTypes.InclusiveInclusive);
								}
							}
							// The text is assigned again after every media key, including keys
							// whose URL is missing from the cache.
							view.SetText(mediaControl.StringBuilder, TextView.BufferType.Spannable);
						}
					}
				}
				//Background image
				if (measuredControl.Background is IImageBrush)
				{
					AndroidConverter.SetBackground(measuredControl.View as View, measuredControl.Background, MediaElements);
				}
			}
		}

		/// <summary>
		/// The host container is a precondition. Media are resolved first, then the page is
		/// measured and arranged in dip and its views are created. For example, a host of 1600x2400
		/// pixels at density 2 is laid out as 800x1200.
		/// </summary>
		protected override void FinalizePage(object control, bool setFocus = true,
			IList<IComputablePropertyDefinition> propertyDefinitions = null,
			IRulesContainer localRules = null, IShortcutsContainer shortcutDefinitions = null)
		{
			if (_hostContainer == null)
			{
				throw new ArgumentOutOfRangeException("HostContainer is not defined. Please assign HostContainer to DepControllerAndroid. This is the root control in which the survey runs.");
			}
			AddMediaElements();
			if (control is IHasMeasuredControl)
			{
				IMeasuredControl measuredParent = (control as IHasMeasuredControl).MeasuredControl;
				try
				{
					float width = 0, height = 0;
					(_context as Activity).WindowManager.DefaultDisplay.GetMetrics(DisplayMetrics); // update screenmeasures
					// Host Width and Height are 0 until Android has laid out the host, in which
					// case the page is measured at 0x0.
					width = _hostContainer.Width / _displayMetrics.Density;//dip
					height = _hostContainer.Height / _displayMetrics.Density;

					measuredParent.Measure(width, height);
					measuredParent.PerformPostMeasureActions();
					bool isLeftToRight = Util.IsLeftToRight(base.RenderState.LayoutModelState);
					measuredParent.Arrange(width, height, isLeftToRight: isLeftToRight);
					measuredParent.PerformPostArrangeActions();

					measuredParent.CreateView();
				}
				finally
				{
					// The finally block makes sure the base class finalizes the page even when
					// measuring or view creation throws. Base references are then released in the
					// background if the indicator event has subscribers.
					base.FinalizePage(control, setFocus, propertyDefinitions, localRules, shortcutDefinitions);
					if (OnSetVisibilityActivityIndicator != null)
					{
						RemoveBaseControlReferences();
					}
				}
			}
		}

		/// <summary>
		/// A screen-size change is ignored on result, classification and edit-codes pages when a
		/// layout set group name is present. Every other case goes to the base class.
		/// </summary>
		public override void ScreenSizeChanged(int newWidth, int newHeight, bool forceVisitServer = false)
		{
			if (this.RenderState != null &&
				!string.IsNullOrEmpty(this.RenderState.LayoutModelState.LayoutSetGroupName) &&
				(this.RenderState.LayoutModelState.ActivePageKind == PageKind.Result ||
				this.RenderState.LayoutModelState.ActivePageKind == PageKind.Classification ||
				this.RenderState.LayoutModelState.ActivePageKind == PageKind.Editcodes))
			{
				//ignore
			}
			else
			{
				base.ScreenSizeChanged(newWidth, newHeight, forceVisitServer);
			}
		}

		/// <summary>
		/// Re-lays out an existing grid or panel at the host's current dip size, with no media
		/// pass, no metrics refresh and no new views. Any other control, including a null main
		/// control, is ignored.
		/// </summary>
		protected void RefreshPage(object control, bool setFocus = true,
			IList<IComputablePropertyDefinition> propertyDefinitions = null,
			RuleCollection localRules = null)
		{
			if ((control is BlaiseGrid) || (control is BlaisePanel))
			{
				try
				{
					float width = 0, height = 0;
					width = _hostContainer.Width / _displayMetrics.Density;//dip
					height = _hostContainer.Height / _displayMetrics.Density;
					IMeasuredControl measuredParent = (control as IHasMeasuredControl).MeasuredControl;
					measuredParent.Measure(width, height);
					measuredParent.PerformPostMeasureActions();
					measuredParent.Arrange(width, height, Util.IsLeftToRight(base.RenderState.LayoutModelState));
					measuredParent.PerformPostArrangeActions();
					(control as View).SetVisibility(false);

					if (control is BlaiseGrid)
					{
						(control as BlaiseGrid).RefreshView();
					}
					else if (control is BlaisePanel)
					{
						(control as BlaisePanel).RefreshView();
					}
				}
				finally
				{
					if (OnSetVisibilityActivityIndicator != null)
					{
						OnSetVisibilityActivityIndicator(this, new VisibilityEventArgs(VisibilityType.Hide));
					}
					(control as View).SetVisibility(true);
				}
			}
		}
		#endregion

		public IBaseControl MainControl { get; set; }

		/// <summary>
		/// Hands the event's code, control and callback to the parent-classification request. Null
		/// arguments are ignored.
		/// </summary>
		private void DepControllerAndroid_OnRequestParentClassification(object sender, RequestChildClassificationEventArgs e)
		{
			if (e != null)
			{
				this.ExecuteRequestParentClassification(e.ParentCode, e.control, e.Delegate);
			}
		}

		/// <summary>
		/// The same forwarding for child items; the callback later receives the items through
		/// SetClassificationItems.
		/// </summary>
		private void DepControllerAndroid_OnRequestChildClassification(object sender, RequestChildClassificationEventArgs e)
		{
			if (e != null)
			{
				this.ExecuteRequestChildClassification(e.ParentCode, e.control, e.Delegate);
			}
		}

		/// <summary>
		/// Clears the active control only when the control losing focus has the same
		/// measured-control ID, so a late event from an older control cannot clear a newer one.
		/// </summary>
		void DepControllerAndroid_LostFocus(object sender, EventArgs e)
		{
			if (this._activeControl != null && (this._activeControl as IHasMeasuredControl).MeasuredControl.ID == (sender as IHasMeasuredControl).MeasuredControl.ID)
			{
				this._activeControl = null;
			}
		}

		void DepControllerAndroid_GotFocus(object sender, EventArgs e)
		{
			InputControlGotFocus(sender as IBindToDataObject);
		}

		private void DepControllerAndroid_SelectRecord(object sender, SelectRecordEventArgs e)
		{
		}

		/// <summary>
		/// Passes the lookup control's field name, together with the chosen field names and values,
		/// to SelectExternalRecord. Senders that are not lookup controls are ignored.
		/// </summary>
		private void HandleSelectRecord(object sender, SelectRecordEventArgs e)
		{
			IBlaiseLookupControl control = sender as IBlaiseLookupControl;
			if (control != null)
			{
				this.SelectExternalRecord(this.RenderState, control != null ? control.FieldName : null, e.FieldNames, e.Values);
			}
		}

		/// <summary>
		/// Reuses the stored _searchCallback, so results for paged searches go to whichever
		/// callback RequestSearch set last.
		/// </summary>
		private void HandleSearchRequested(object sender, SearchEventArgs e)
		{
			IBlaiseLookupControl control = sender as IBlaiseLookupControl;
			if (control != null)
			{
				this.RequestSearch(control, e.SearchTerm, e.ActiveKey, _searchCallback, e.PageIndex);
			}
		}

		/// <summary>
		/// The sender becomes the active control first, so base navigation starts from it.
		/// </summary>
		private void DepControllerAndroid_OnNextField(object sender, EventArgs e)
		{
			this._activeControl = sender;
			this.GotoNextField();
		}

		private void DepControllerAndroid_OnNextPage(object sender, EventArgs e)
		{
			this._activeControl = sender;
			this.GotoNextPage();
		}

		/// <summary>
		/// On success, the stream is written to the public Downloads folder and offered to other
		/// apps as a PDF. On failure, a non-empty error message is passed to OnDisplayMessage.
		/// </summary>
		protected override void StreamResponseObtained(object sender, GetDataEntryResponseCompletedEventArgs e)
		{
			base.StreamResponseObtained(sender, e);
			if (!e.Cancelled && e.Error == null)
			{
				byte[] data = e.StreamData;
				// Get the path to external storage along with our file name
				Java.IO.File externalStorageDir = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
				string root = externalStorageDir.AbsolutePath;
				externalStorageDir.Dispose();
				string fileName = e.OutputFileName;
				string successMessage = e.SuccessMessage;
				DateTime date = DateTime.Now;
				string outputFilename = fileName;
				// Placeholders are replaced without regard to case. Two-digit padding leaves a
				// four-digit year unchanged, and milliseconds get three digits. For example,
				// "$(hour)$(minute).pdf" at 9:05 becomes "0905.pdf".
				outputFilename = System.Text.RegularExpressions.Regex.Replace(outputFilename, @"\$\(day\)", string.Format("{0:00}", date.Day), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				outputFilename = System.Text.RegularExpressions.Regex.Replace(outputFilename, @"\$\(month\)", string.Format("{0:00}", date.Month), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				outputFilename = System.Text.RegularExpressions.Regex.Replace(outputFilename, @"\$\(year\)", string.Format("{0:00}", date.Year), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				outputFilename = System.Text.RegularExpressions.Regex.Replace(outputFilename, @"\$\(hour\)", string.Format("{0:00}", date.Hour), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				outputFilename = System.Text.RegularExpressions.Regex.Replace(outputFilename, @"\$\(minute\)", string.Format("{0:00}", date.Minute), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				outputFilename = System.Text.RegularExpressions.Regex.Replace(outputFilename, @"\$\(second\)", string.Format("{0:00}", date.Second), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				outputFilename = System.Text.RegularExpressions.Regex.Replace(outputFilename, @"\$\(millisecond\)", string.Format("{0:000}", date.Millisecond), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				outputFilename = System.Text.RegularExpressions.Regex.Replace(outputFilename, @"\$\(instrumenttitle\)", this.RenderState.InstrumentTitle, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				// An empty name left after substitution falls back to print.pdf.
				if (string.IsNullOrEmpty(outputFilename))
				{
					outputFilename = "print.pdf";
				}
				string filePath = GetDownloadFilePath(root, outputFilename);
				File.WriteAllBytes(filePath, data);
				var uri1 = Android.Net.Uri.FromFile(new Java.IO.File(filePath));
				Intent intent = new Intent(Android.Content.Intent.ActionSend);
				intent.SetType("application/pdf");
				// The send intent is started only when some activity can handle it; otherwise the
				// file stays in Downloads without a prompt.
				if (IsIntentAvailable(Helper.Context, intent))
				{
					intent.SetFlags(Android.Content.ActivityFlags.ClearTop);
					intent.PutExtra(Intent.ExtraSubject, "PDF document generated by Blaise");
					intent.PutExtra(Intent.ExtraStream, uri1);
					Helper.Context.StartActivity(intent);
				}
			}
			else if (e.Error != null && !string.IsNullOrEmpty(e.Error.Message))
			{
				if (OnDisplayMessage != null)
				{
					OnDisplayMessage(this, new DisplayMessageEventArgs(e.Error.Message));
				}
			}
		}

		/// <summary>
		/// Keeps the written file inside the root. The combined full path must start with the root
		/// plus a separator. If it does not, only the file-name part is tried, and if that still
		/// escapes or names the root itself, print.pdf in the root is used. For example, "../x.pdf"
		/// resolves above the root and is retried as root/x.pdf.
		/// </summary>
		private static string GetDownloadFilePath(string root, string fileName)
		{
			string rootPath = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string filePath = Path.GetFullPath(Path.Combine(rootPath, fileName));
			if (!filePath.StartsWith(rootPath, StringComparison.Ordinal))
			{
				filePath = Path.GetFullPath(Path.Combine(rootPath, Path.GetFileName(fileName) ?? string.Empty));
				if (!filePath.StartsWith(rootPath, StringComparison.Ordinal) || filePath.Length == rootPath.Length)
				{
					filePath = Path.Combine(rootPath, "print.pdf");
				}
			}
			return filePath;
		}

		/// <summary>
		/// True when at least one activity matches the intent under the default-category filter.
		/// </summary>
		public static bool IsIntentAvailable(Context ctx, Intent intent)
		{
			return ctx.PackageManager
					  .QueryIntentActivities(intent,
											 Android.Content.PM.PackageInfoFlags.MatchDefaultOnly)
					  .Count > 0;
		}

		/// <summary>
		/// Builds a fresh NextPageAction and hands it to the base class's single-action path.
		/// </summary>
		public void GotoNextPage()
		{
			NextPageAction action1 = new NextPageAction();
			base.ExecuteAction(action1);
		}

		/// <summary>
		/// Set by SetCulture; it is null when the state names no language with a culture ID.
		/// </summary>
		public CultureInfo CurrentCulture
		{
			get { return this._currentCulture; }
		}

		/// <summary>
		/// The sender becomes the active control, and the dialog ID is shown only when the sender
		/// is a View.
		/// </summary>
		private void IDialog_OnStartDialog(object sender, DialogEventArgs e)
		{
			this.ActiveControl = sender as View;
			Activity activity = this._context as Activity;
			if (activity != null)
			{
				if (this.ActiveControl != null)
				{
					activity.ShowDialog(e.DialogId);
				}
			}
		}

		/// <summary>
		/// Copies the event's actions into a list before they run through ExecuteActions, so the
		/// indicator and keyboard handling applies.
		/// </summary>
		private void SuppressButton_StartActions(object sender, ActionEventArgs e)
		{
			List<Action> actionList = new List<Action>();
			actionList.AddRange(e.Actions);
			this.ExecuteActions(sender, actionList);
		}

		/// <summary>
		/// The selected language's name becomes a SetLanguageAction run by the base class.
		/// </summary>
		private void DepControllerAndroid_OnLanguageSelected(object sender, LanguageInfoEventArgs e)
		{
			SetLanguageAction action = new SetLanguageAction();
			action.Language.TypedValue = e.Value.Name;
			base.ExecuteAction(action);
		}

		/// <summary>
		/// Resets the culture to null, then takes the first LanguageInfo whose Name matches
		/// exactly. A non-empty CultureID becomes the current culture and the Java default locale.
		/// </summary>
		private void SetCulture(LayoutModelState state)
		{
			try
			{
				this._currentCulture = null;
				if (!string.IsNullOrEmpty(state.LanguageName) && state.LanguageInfo != null)
				{
					LanguageInfo languageInfo = state.LanguageInfo.FirstOrDefault(l => l.Name == state.LanguageName);
					if (languageInfo != null && !string.IsNullOrEmpty(languageInfo.CultureID))
					{
						CultureInfo newCulture = new CultureInfo(languageInfo.CultureID);
						if (newCulture != null)
						{
							this._currentCulture = newCulture;
							Java.Util.Locale.Default = new Java.Util.Locale(newCulture.Name);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Android.Util.Log.Debug("Blaisedep", ex.Message);
			}
		}

		/// <summary>
		/// The culture is set on the calling thread, while the page itself is built on the UI
		/// thread because it creates views.
		/// </summary>
		protected override void ProcessDataEntryPage(RenderState newState, IBaseControl newControl, IList<IComputablePropertyDefinition> propertyDefinitions, IRulesContainer localRules, string keyValue, IShortcutsContainer shortcutDefinitions)
		{
			if (newState != null)
			{
				SetCulture(newState.LayoutModelState);
			}
			if (this._context != null)
			{
				(_context as Activity).RunOnUiThread(new System.Action(() =>
				{
					ProcessDEPage(newState, newControl, propertyDefinitions, localRules, keyValue, shortcutDefinitions);
				}));
			}
		}

		private void ProcessDEPage(RenderState newState, IBaseControl newControl, IList<IComputablePropertyDefinition> propertyDefinitions, IRulesContainer localRules, string keyValue, IShortcutsContainer shortcutDefinitions)
		{
			base.ProcessDataEntryPage(newState, newControl, propertyDefinitions, localRules, keyValue, shortcutDefinitions);
		}

		/// <summary>
		/// Applied on the UI thread like page processing, since the base class may update views
		/// with the new media.
		/// </summary>
		protected override void SetMediaDictionary(Dictionary<string, Medium> mediaDictionary, object userState)
		{
			if (this._context != null)
			{
				(_context as Activity).RunOnUiThread(new System.Action(() =>
				{
					base.SetMediaDictionary(mediaDictionary, userState);
				}));
			}
		}

		/// <summary>
		/// Reports a touch-enabled Android device. The size is converted with pixels times 160
		/// divided by dpi; for example, a host 1200 pixels wide at an Xdpi of 240 gives 800. When
		/// the host is not yet laid out and both values are 0, the full display is used. Anything
		/// under 500 in either dimension, with at least one dimension positive, is reported as a
		/// phone. For example, 1080x1920 at 420 dpi gives 411x731 and is reported as a phone.
		/// </summary>
		protected internal override void FillDeviceFeatures(ClientFeatures features)
		{
			features.Browser = DeviceBrowser.Other;
			features.Platform = DevicePlatform.Android;
			features.Device = PritaNor.Blaise.Layout.RenderInformation.Device.AndroidTablet;
			features.TouchEnabled = true;
			features.OS = Android.OS.Build.Display;
			if (_displayMetrics == null)
			{
				_displayMetrics = new DisplayMetrics();
			}
			if (_context is Activity)
			{
				(_context as Activity).WindowManager.DefaultDisplay.GetMetrics(_displayMetrics);
				features.Width = Convert.ToInt32(_hostContainer.Width * 160 / this._displayMetrics.Xdpi);
				features.Height = Convert.ToInt32(_hostContainer.Height * 160 / this._displayMetrics.Ydpi);
				if (features.Width == 0 && features.Height == 0)
				{
					features.Width = Convert.ToInt32(this._displayMetrics.WidthPixels * 160/ this._displayMetrics.Xdpi);
					features.Height = Convert.ToInt32(this._displayMetrics.HeightPixels * 160 / this._displayMetrics.Ydpi);
				}
				
				if (features.Width < 500 || features.Height < 500)
				{
					if (features.Width > 0 || features.Height > 0)
					{
						features.Device = PritaNor.Blaise.Layout.RenderInformation.Device.AndroidPhone;
					}
				}
			}
		}

		/// <summary>
		/// A public entry point for controls to tell the base class that an input control gained
		/// focus.
		/// </summary>
		public void AndroidInputControlGotFocus(IBindToDataObject control)
		{
			base.InputControlGotFocus(control);
		}

		/// <summary>
		/// Looks up the page map; an unknown ID gives null.
		/// </summary>
		protected override Object FindByID(string controlID)
		{
			View result = null;
			if (_controlsInPage.TryGetValue(controlID, out result))
			{
				return result;
			}
			return null;
		}

		/// <summary>
		/// The property update runs on the UI thread, through the converter, against the control as
		/// a View.
		/// </summary>
		protected override void SetPropertyValue(object control, Type controlType, string propertyName, IConstantPropertyValue value)
		{
			if (control != null)
			{
				(_context as Activity).RunOnUiThread(new System.Action(() =>
				{
					//update control
					AndroidConverter.UpdateProperty(control as View, propertyName, value);
				}));
			}
		}

		protected override void SetPropertyValue(object control, Type controlType, string propertyName, object value)
		{
			if (control != null)
			{
				(_context as Activity).RunOnUiThread(new System.Action(() =>
				{
				}));
			}
		}

		protected override void LocalPageUpdate(String newFieldName, bool valueChanged = false)
		{
			base.LocalPageUpdate(newFieldName, valueChanged);
		}

		/// <summary>
		/// OnError subscribers receive the exception. The base class shows it only when there are
		/// none.
		/// </summary>
		protected override void ShowError(Exception e)
		{
			var handler = this.OnError;
			if (handler != null)
			{
				handler(this, new ErrorEventsArgs() { Exception = e });
			}
			else
			{
				base.ShowError(e);
			}
		}

		/// <summary>
		/// Only Android input controls carry a field; any other control gives null.
		/// </summary>
		protected override DataField GetField(IBindToDataObject inputControl)
		{
			if (inputControl is IBlaiseInputControl)
			{
				return (inputControl as IBlaiseInputControl).Field;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The add and remove paths mirror each other. Auto-enter input controls move on to the
		/// next field when their value is complete. Date and time text boxes report focus to the
		/// base class.
		/// </summary>
		protected override void SetEvents(object control, bool add)
		{
			if (add)
			{
				if (control is IBlaiseInputControl && (control as IBlaiseInputControl).AutoEnter)
				{
					(control as IBlaiseInputControl).ValueComplete += this.HandleValueComplete;
				}
				if (control is BlaiseDateTextBox)
				{
					(control as BlaiseDateTextBox).GotFocus += DepControllerAndroid_GotFocus;
				}
				else if (control is BlaiseTimeTextBox)
				{
					(control as BlaiseTimeTextBox).GotFocus += DepControllerAndroid_GotFocus;
				}
			}
			else
			{
				if (control is IBlaiseInputControl && (control as IBlaiseInputControl).AutoEnter)
				{
					(control as IBlaiseInputControl).ValueComplete -= this.HandleValueComplete;
				}
				if (control is BlaiseDateTextBox)
				{
					(control as BlaiseDateTextBox).GotFocus -= DepControllerAndroid_GotFocus;
				}
				else if (control is BlaiseTimeTextBox)
				{
					(control as BlaiseTimeTextBox).GotFocus -= DepControllerAndroid_GotFocus;
				}
			}
			base.SetEvents(control, add);
		}

		private void HandleValueComplete(object sender, BlaiseControlRoutedEventArgs e)
		{
			this.GotoNextField();
		}

		/// <summary>
		/// Only gaining focus is reported; losing focus is ignored.
		/// </summary>
		private void HandleFocusChange(object sender, View.FocusChangeEventArgs e)
		{
			if(e.HasFocus)
			{
				this.InputControlGotFocus(sender as IBindToDataObject);
			}
		}

		#region Protected

		protected override void ClearInputControlValueChanged(IBindToDataObject inputControl)
		{
			if (inputControl is IBlaiseInputControl)
			{
				(inputControl as IBlaiseInputControl).ClearChanged();
			}
		}
		/// <summary>
		/// Runs on the UI thread and skips a null or already focused view. Only a plain
		/// BlaiseTextBox gets the soft keyboard. The active control changes only when the view
		/// accepts focus, and a view that is focusable in touch mode also requests touch focus.
		/// </summary>
		protected override void FocusControl(object control)
		{
			View controlAndroid = control as View;
			(_context as Activity).RunOnUiThread(new System.Action(() =>
			{
				if (controlAndroid != null && !controlAndroid.IsFocused)
				{
					if (controlAndroid.Focusable && controlAndroid.RequestFocus())
					{
						// Show soft keyboard for BlaiseTextBox only (not for BlaiseDateTextBox and BlaiseTimeTextBox)
						if (controlAndroid is BlaiseTextBox)
						{
							((_context as Activity).GetSystemService(Context.InputMethodService) as InputMethodManager).ShowSoftInput(controlAndroid, ShowFlags.Implicit);
						}
						this.ActiveControl = controlAndroid;
					}
					if (controlAndroid.FocusableInTouchMode)
					{
						controlAndroid.RequestFocusFromTouch(); //android 2.2
					}
				}
			}));
		}

		/// <summary>
		/// The lock ID is the platform's secure Android ID, so locks are tied to this device.
		/// </summary>
		protected override string GetLockID()
		{
			return Settings.Secure.GetString(Helper.Context.ApplicationContext.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
		}

		/// <summary>
		/// True only for Android input controls whose Changed flag is set.
		/// </summary>
		protected override bool HasInputControlValueChanged(IBindToDataObject inputControl)
		{
			return inputControl is IBlaiseInputControl && (inputControl as IBlaiseInputControl).Changed;
		}

		public void ExecuteRequestChildClassification(string parentCode, IBindToDataObject control, RetrieveClassificationsDelegate callback)
		{
			base.RequestChildItems(parentCode, control, callback);
		}

		public void ExecuteRequestParentClassification(string code, IBindToDataObject control, RetrieveClassificationsDelegate callback)
		{
			base.RequestAncestorItems(code, control, callback);
		}

		/// <summary>
		/// userState is expected to be the classification callback; it receives the code and items
		/// directly.
		/// </summary>
		protected override void SetClassificationItems(string code, List<ClassificationItem> classificationItems, object userState)
		{
			(userState as RetrieveClassificationsDelegate)(code, classificationItems);
		}

		/// <summary>
		/// True only with a layout state whose page is not a result, edit-codes or classification
		/// page; Quit depends on this.
		/// </summary>
		public bool IsActiveSurvey
		{
			get
			{
				return this.RenderState != null && this.RenderState.LayoutModelState != null &&
					this.RenderState.LayoutModelState.ActivePageKind != PageKind.Result &&
					this.RenderState.LayoutModelState.ActivePageKind != PageKind.Editcodes &&
					!(this.RenderState.LayoutModelState.ActivePageKind == PageKind.Classification);
			}
		}

		/// <summary>
		/// Posted to the UI thread because clearing the page touches views.
		/// </summary>
		protected override void ClearPage()
		{
			Activity activity = this._context as Activity;
			if (activity != null)
			{
				activity.RunOnUiThread(new System.Action(() =>
				{
					base.ClearPage();
				}));
			}
		}

		internal void ClearSurvey()
		{
			this.ForgetControls();
		}

		protected override int LookupPageSize
		{
			get
			{
				return _lookupPageSize;
			}
		}

		/// <summary>
		/// Accepts any value without checking; the next lookup request uses it as its page size.
		/// </summary>
		public int LookupRowsPerPage
		{
			get { return this.LookupPageSize; }
			set { _lookupPageSize = value; }
		}

		/// <summary>
		/// The last callback given to RequestSearch; a newer search replaces it.
		/// </summary>
		private SearchResultDelegate _searchCallback;

		[System.ComponentModel.DefaultValue(RunMode.NotSelected)]
		public delegate void ErrorOccurredHandler(object sender, ErrorEventsArgs e);

		public delegate void SearchResultDelegate(IBindToDataObject lookupControl, ISearchResult searchResult, int pageIndex);

		/// <summary>
		/// Stores the callback before the request so that results for this search can use it.
		/// </summary>
		public void RequestSearch(IBindToDataObject lookupControl, string searchTerm, string activeKey, SearchResultDelegate notifyDialogCallback, int pageIndex = 0)
		{
			this._searchCallback = notifyDialogCallback;
			base.RequestSearch(lookupControl, searchTerm, activeKey, pageIndex);
		}

		/// <summary>
		/// Only the search result reaches the lookup control, and it does so on the UI thread;
		/// senders that are not lookup controls are ignored.
		/// </summary>
		protected override void SetSearchResult(IBindToDataObject lookupControl, ISearchResult searchResult, int pageIndex, bool cancelled, Exception error)
		{
			(Helper.Context as Activity).RunOnUiThread(new System.Action(() =>
			{
				IBlaiseLookupControl control = lookupControl as IBlaiseLookupControl;
				if (control != null)
				{
					control.SetSearchResult(searchResult);
				}
			}));
		}

		protected override void SetEmbeddedFontUrls(Dictionary<string, string> urls, Object userState)
		{
			//nothing to do; embedded font files are downloaded at the same time as all other xml resources
		}

		/// <summary>
		/// Each font's bytes go to a temporary file whose extension part carries the font's file
		/// name, then are loaded as a Typeface. For example, "tmp1.tmp" and "font.ttf" give
		/// "tmp1.font.ttf". The file is deleted afterwards with errors ignored. Names that differ
		/// only in case collide, and Add throws on them.
		/// </summary>
		protected override void SetEmbeddedFonts(Dictionary<string, EmbeddedFontResourceElement> embeddedFonts, object userState)
		{
			_embeddedFonts = new Dictionary<string, Typeface>(StringComparer.OrdinalIgnoreCase);
			if (embeddedFonts != null && embeddedFonts.Count > 0)
			{
				foreach(var key in embeddedFonts.Keys)
				{
					var ef = embeddedFonts[key];
					string fontFile = Path.ChangeExtension(Path.GetTempFileName(), Path.GetFileName(ef.FileName));

					File.WriteAllBytes(fontFile, ef.Content);

					var typeFace = Typeface.CreateFromFile(fontFile);

					_embeddedFonts.Add(ef.Name, typeFace);

					try
					{
						File.Delete(fontFile);
					}
					catch { }
				}
			}

			// Helper receives the dictionary even when it is empty, which makes
			// EmbeddedFontsNeeded false.
			Helper.EmbeddedFonts = _embeddedFonts;
		}

		/// <summary>
		/// The font request goes out before the base class starts the interview; the fonts arrive
		/// later through SetEmbeddedFonts.
		/// </summary>
		public override void StartInterview(Guid instrumentId, Dictionary<string, string> runtimeParameters, string cultureId, int screenWidth, int screenHeight, string instrumentName, char fieldSeparator = '=')
		{
			this.GetResourceLogic().GetEmbeddedFontsAsync(instrumentId.ToString(), null, null);

			base.StartInterview (instrumentId, runtimeParameters, cultureId, screenWidth, screenHeight, instrumentName, fieldSeparator);
		}

		#endregion
	}
}
