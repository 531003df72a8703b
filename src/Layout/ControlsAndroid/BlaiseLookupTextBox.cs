/*
 * Single-line Android autocomplete text box bound to a Blaise data value that turns typing into
 * lookup search requests and shows the returned rows in a drop-down. The constructor subscribes to
 * the data value's Changed event and to TextChanged. Typing writes the converted text into the
 * data value and, for small edits of text at least two characters long, raises SearchRequested
 * with the active search key. Results come back through SetSearchResult, which on the UI thread
 * builds a LookupAdapter, opens the drop-down and forwards row selections as SelectRecord. The
 * _change flag records who is writing, so the data handler and the text handler do not feed each
 * other.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Linq;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using PritaNor.Blaise.Shared.App;
using System;
using System.Collections.Generic;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;
using SizeF = System.Drawing.SizeF;
using System.Drawing;
using System.ComponentModel;
using PritaNor.Blaise.Layout.ControlsAndroid.Filters;
using PritaNor.Blaise.Data.Shared;
using Android.App;
using Android.Text.Method;
using Android.Views.InputMethods;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
	public class BlaiseLookupTextBox : AutoCompleteTextView, IBlaiseInputControl, IBlaiseLookupControl, IHasMeasuredControl, IHasDataField, IHasGetDataValueObject, IHasFontInfo, ICalculatesTextSize, IHasSizeConstraints, ICalculatesSize
	{
		protected DataField _field;
		/// <summary>
		/// Records who is writing right now: Data while Text is refreshed from the data value, User
		/// while typed text is stored into the data value, None otherwise.
		/// </summary>
		protected ChangeOrigine _change = ChangeOrigine.None;
		/// <summary>
		/// Set after every user edit that reaches the end of the text handler, and cleared only by
		/// ClearChanged.
		/// </summary>
		protected bool _changed;
		/// <summary>
		/// While true, TextChanged does nothing; OnSearchResult sets it back to false when a result
		/// arrives.
		/// </summary>
		private bool _isSearchActive = false;
		protected IBaseControl _baseControl;
		protected IMeasuredControl _measuredControl;
		protected string _placeHolderText;
		protected Typeface _placeHolderFont;
		protected Android.Graphics.Color _placeHolderTextColor;
		protected LayoutModelState _state;
		Pool<BlaiseLookupTextBox> _pool;
		protected bool _autoEnter;

		public event BlaiseControlRoutedEventHandler ValueComplete;
		public event EventHandler<SelectRecordEventArgs> SelectRecord;
		public event EventHandler OnNextField;
		public event EventHandler OnNextPage;

		public BlaiseLookupTextBox(Context context, IDataValueObject dataValueObject, IBaseControl baseControl) : this(context)
		{
			_dataValueObject = dataValueObject;
			if (dataValueObject is DataField)
			{
				// Setting Field fills Text from the data value before TextChanged is subscribed
				// further down, so this first fill raises no search and writes nothing back.
				Field = dataValueObject as DataField;
			}
			_baseControl = baseControl;

			// The return field name is kept for every LookupAdapter built from a search result,
			// and the active key goes out with each search request.
			_returnField = LookupAdapter.GetReturnFieldName(Field);
			_activeSearchKey = LookupAdapter.GetActiveSearchKey(Field);

			DropDownWidth = ViewGroup.LayoutParams.MatchParent;
			DropDownHeight = ViewGroup.LayoutParams.WrapContent;
			if (baseControl is IHasAutoEnter)
				_autoEnter = (baseControl as IHasAutoEnter).AutoEnter;
			_measuredControl = new MeasuredControl();
			(_measuredControl as IPoolable).SetBaseControl(baseControl);
			_measuredControl.View = this;
			if (_dataValueObject != null)
				_dataValueObject.DataValue.Changed += DataValue_Changed;
			// An off-route field is shown but can neither be edited nor take focus.
			if (Field != null && Field.RouteStatus == RouteStatus.OffRoute)
			{
				Enabled = false;
				Focusable = false;
			}

			TextChanged += BlaiseTextBox_TextChanged;

			if (_dataValueObject != null)
				_maxLength = GetMaxLength(_dataValueObject.ValueType) ?? int.MaxValue;
			SetCursorVisible(false);
			this.InputType = InputTypes.ClassText |
						InputTypes.TextFlagNoSuggestions;


			if (baseControl is IHasAutoEnter)
				_autoEnter = (baseControl as IHasAutoEnter).AutoEnter;

			ImeOptions = ImeAction.ImeMaskAction;
		}

		/// <summary>
		/// Default length used only when the control has no data value object.
		/// </summary>
		protected int _maxLength = 18;


		/// <summary>
		/// Unlike the context constructor, this one sets no single-line mode, input type or
		/// editor-action handler.
		/// </summary>
		public BlaiseLookupTextBox(Context context, IAttributeSet attributeSet, int defStyleAttr, int defStyleRef)
			: base(context, attributeSet, defStyleAttr, defStyleRef)
		{
		}

		public BlaiseLookupTextBox(Context context) : base(context)
		{
			SetSingleLine(true);
			this.InputType = InputTypes.ClassText |
				InputTypes.TextFlagNoSuggestions;

			EditorAction += BlaiseTextBox_EditorAction;
		}

		/// <summary>
		/// Replaces the built-in filter: for text of two or more characters with no change in
		/// progress, base filtering runs on an empty string instead of the typed text, and
		/// otherwise no filtering runs at all. The drop-down contents therefore come from lookup
		/// search results, not from the adapter's own filter.
		/// </summary>
		protected override void PerformFiltering(Java.Lang.ICharSequence text, int keyCode)
		{
			if (_change == ChangeOrigine.None && text != null && text.Length() > 1)
			{
				// suppress 700 active_key search
				string newText = string.Empty;
				base.PerformFiltering(newText, keyCode);
			}

		}

		/// <summary>
		/// Work is posted with RunOnUiThread because it touches views; a null result, null rows or
		/// a count of zero closes the drop-down and clears the adapter instead.
		/// </summary>
		private void OnSearchResult(IBindToDataObject lookupControl, ISearchResult searchResult, int pageIndex)
		{
			(Context as Activity).RunOnUiThread(() =>
				{
					_isSearchActive = false;
					if ((null == searchResult) || (null == searchResult.DataRows) || (searchResult.ResultCount == 0))
					{
						DismissDropDown();
						Adapter = null;
						return;
					}

					// react on the preferred width of the field
					DropDownWidth = (int)(MeasuredControl.Parent.ActualWidth * Helper.DisplayMetrics.Density - ((IHasMeasuredControl)this).MeasuredControl.Left * Helper.DisplayMetrics.Density);
					LookupAdapter lookupAdapter = new LookupAdapter(Context, searchResult, _returnField);
					lookupAdapter.SelectRecord += RaiseSelectRecord;
					lookupAdapter.IsCheckboxVisible = false;
					lookupAdapter.Typeface = Typeface;
					Adapter = lookupAdapter;

					lookupAdapter.NotifyDataSetChanged();

					ShowDropDown();
				});
		}


		protected void RaiseValueComplete(BlaiseControlRoutedEventArgs e)
		{
			if (this.ValueComplete != null)
				ValueComplete(this, e);
		}

		private void CloseSoftKeyboard()
		{
			Activity parent = Context as Activity;
			if (parent != null)
			{
				View view = parent.CurrentFocus;
				if (view != null)
				{
					InputMethodManager manager = (InputMethodManager)parent.GetSystemService(Context.InputMethodService);
					manager.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.NotAlways);
				}
			}
		}

		private static int? Convert(OptionalInteger value)
		{
			if (value.HasValue) return value.Value;
			return null;
		}

		/// <summary>
		/// Length is the character count of the limit's text, so a numeric limit of 12345 gives 5;
		/// any other limit kind gives null.
		/// </summary>
		private static int? GetMaxLength(IRangeLimit limit)
		{
			switch (limit.Kind)
			{
				case RangeLimitKind.Number:
					return limit.Value.ToString().Length;
				default:
					return null;
			}            
		}

		/// <summary>
		/// String types use their MaxLength or no limit; numbers use MaxLength, or else the longer
		/// of the range ends, so a range 1..999 gives max(1, 3) = 3, falling back to 18.
		/// </summary>
		private static int? GetMaxLength(ValueType valueType)
		{
			switch (valueType.DataType)
			{
				case DataType.String:
					if ((valueType as IStringType).MaxLength.HasValue)
						return (valueType as IStringType).MaxLength;
					return int.MaxValue;
				case DataType.Integer:
				case DataType.Real:
					var numberType = valueType as INumberType;
					if (numberType.MaxLength.HasValue)
						return (valueType as INumberType).MaxLength;
					if (numberType.Ranges.Count > 0)
					{
						var minLength = GetMaxLength(numberType.MinValue);
						var maxLength = GetMaxLength(numberType.MaxValue);
						if (minLength.HasValue && maxLength.HasValue)
							return Math.Max(minLength.Value, maxLength.Value);
					}
					return 18;
				case DataType.Datetime:
					return 10;
				case DataType.Date:
					return 10; // Both dates and datetimes contain dates
				case DataType.Time:
					return 6;
				default:
					return 18; // A reasonable default
			}
		}

		/// <summary>
		/// Unsubscribes from the data value before the base dispose so a released control no longer
		/// reacts to data changes.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_dataValueObject != null)
			{
				_dataValueObject.DataValue.Changed -= DataValue_Changed;
				_dataValueObject = null;
			}
			OnNextField = null;
			base.Dispose(disposing);
		}

		public void SetBaseControl(IBaseControl baseControl)
		{
			(_measuredControl as IPoolable).SetBaseControl(baseControl);
		}

		public void Reset()
		{
		}

		/// <summary>
		/// A control with a live pool goes back to that pool for reuse; without a pool, or once the
		/// pool is disposed, it is really disposed.
		/// </summary>
		public void Dispose()
		{
			if (_pool != null)
			{
				if (_pool.IsDisposed)
				{
					base.Dispose();

				}
				else
					_pool.Release(this);
			}

			else base.Dispose();

		}

		public Typeface PlaceHolderFont
		{
			get { return _placeHolderFont; }
			set { _placeHolderFont = value; }
		}

		public bool AutoEnter { get { return _autoEnter; } }

		public bool OnTouchEvent()
		{
			return true;
		}

		public Android.Graphics.Color PlaceHolderTextColor
		{
			get { return _placeHolderTextColor; }
			set { _placeHolderTextColor = value; }
		}


		public string PlaceHolderText

		{
			get { return _placeHolderText; }
			set { _placeHolderText = value; }
		}

		/// <summary>
		/// Forces the control's own input type and a Done action without the full-screen extract
		/// editor onto the keyboard.
		/// </summary>
		public override IInputConnection OnCreateInputConnection(EditorInfo outAttrs)
		{
			IInputConnection res = base.OnCreateInputConnection(outAttrs);
			outAttrs.InputType = this.InputType;
			outAttrs.ImeOptions = (ImeFlags)((int)ImeFlags.NoExtractUi | (int)ImeAction.Done);
			return res;
		}
	   
		/// <summary>
		/// A soft-keyboard action without a key event counts only for Done or Next; a hardware key
		/// event counts only as an unspecified action on key down, and its key-up is swallowed. Any
		/// accepted case raises OnNextField.
		/// </summary>
		private void BlaiseTextBox_EditorAction(object sender, TextView.EditorActionEventArgs e)
		{
			if (e.Event == null)
			{
				if (((e.ActionId != ImeAction.Done) && (e.ActionId != ImeAction.Next)))
				{
					e.Handled = false;
					return;
				}
			}
			else if (e.ActionId == ImeAction.Unspecified)
			{
				if ((e.Event.Action != KeyEventActions.Down))
				{
					e.Handled = true;
					return;
				}
			}
			else
			{
				e.Handled = false;
				return;
			}

			if (((e.ActionId == ImeAction.Next) || (e.ActionId == ImeAction.Done) || (e.ActionId == ImeAction.Unspecified)))
			{
				if (OnNextField != null)
				{
					OnNextField(this, new EventArgs());
					return;
				}
			}
		}
		private void SetInputFilters()
		{
			if (_field != null)
			{
				INumberType numberType;
				switch (_dataValueObject.DataValue.DataType)
				{
					case DataType.String:
						var stringValueType = _field.ValueType as StringType;
						break;
					case DataType.Integer:
						numberType = (_dataValueObject.ValueType as INumberType);
						if (numberType.MaxLength.HasValue)
						{
							var filter = new MinMaxDecimalInputFilter(numberType.MinValue.Value, numberType.MaxValue.Value, null, numberType);
							var filters = new InputFilters();
							filters.Add(filter);
							SetFilters(filters.ToArray());
						}
						break;
					case DataType.Real:
						numberType = (_dataValueObject.ValueType as INumberType);
						break;
				}
			}
		}

		/// <summary>
		/// A change made by the control's own typing is ignored so it is not written back into the
		/// text. Marking the change as Data makes the text handler skip the Text assignment below.
		/// </summary>
		private void DataValue_Changed(object sender, PropertyChangedEventArgs e)
		{
			if (_change == ChangeOrigine.User)
				return;

			_change = ChangeOrigine.Data;
			this.Text = AndroidConverter.GetText(_dataValueObject.DataValue);
			_change = ChangeOrigine.None;
		}

		public ChangeOrigine ChangeOrigine
		{
			get { return _change; }
			set { _change = value; }
		}

		/// <summary>
		/// Skips changes caused by data refreshes or while a search is pending, and otherwise
		/// closes any open drop-down first.
		/// </summary>
		protected virtual void BlaiseTextBox_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			if (_change == ChangeOrigine.Data)
				return;

			if (_isSearchActive)
				return;

			DismissDropDown();

			// try to prevent brain-dead 700 search
			if ((e.Text != null) && (Math.Abs(e.AfterCount - e.BeforeCount) < 2))
			{
				string searchTerm = e.Text.ToString();
				if (!string.IsNullOrEmpty(searchTerm) && (searchTerm.Length > 1))
				{
					if (SearchRequested != null)
					{
						SearchRequested(this,
							new SearchEventArgs() { ActiveKey = _activeSearchKey, SearchTerm = searchTerm, MaxResults = 15, PageIndex = 0 });
					}
					Android.Util.Log.Debug("BlaiseDep", "BlaiseLookupTextBox -> RequestSearch");
				}
			}
			// Marking the change as User makes DataValue_Changed ignore the value change caused by
			// the assignment below.
			_change = ChangeOrigine.User;
			if (!string.IsNullOrEmpty(this.Text))
				this.Value.AnswerStatus = AnswerStatus.Response;
			else
				this.Value.AnswerStatus = AnswerStatus.Empty;
			if (ShouldChangeTextValue())
			{
				this.Value.Assign(ConvertClientTextToStandard(this.Text));

				// Auto-enter fires only at exactly the maximum length; for a time value with
				// length 6, the sixth character raises ValueComplete.
				if (_autoEnter && !string.IsNullOrEmpty(this.Text) && this.Text.Length == _maxLength)
					RaiseValueComplete(new BlaiseControlRoutedEventArgs(-1, _dataValueObject.Name, this));

			}
			_changed = true;
			_change = ChangeOrigine.None;

		}

		protected void RaiseSelectRecord(object sender, SelectRecordEventArgs e)
		{
			if (SelectRecord != null)
				SelectRecord(this, e);
		}


		/// <summary>
		/// Setting Text here starts the text handler again, which stores the shortened text, so the
		/// caller skips its own assignment. With a maximum of 4, "12345" becomes "1234" and "1234"
		/// is stored.
		/// </summary>
		private bool ShouldChangeTextValue()
		{
			if (this.Text.Length <= _maxLength)
				return true;

			// cut off the last character from the field.
			this.Text = this.Text.Remove(this.Text.Length - 1);

			return false;
		}

		[DefaultValue(null)]
		[Localizable(false)]
		public IDataValue Value
		{
			get
			{
				if (_dataValueObject != null)
					return _dataValueObject.DataValue;
				return null;
			}
		}

		protected string ConvertClientTextToStandard(string clientFormattedText)
		{
			return AndroidConverter.ConvertClientTextToStandard(this.Value, clientFormattedText);
		}

		/// <summary>
		/// Reads and writes the same backing object as GetDataValueObject; assigning a non-null
		/// field refreshes the displayed text.
		/// </summary>
		public DataField Field
		{
			get { return (_dataValueObject as DataField); }
			internal set
			{
				_dataValueObject = value;
				if (value != null)
					this.Text = AndroidConverter.GetText(this.Value);
			}
		}

		public DataKind DataKind
		{
			get { return DataKind.Field; }
		}

		public bool Changed { get { return _changed; } }

		public void ClearChanged()
		{
			_changed = false;
		}

		/// <summary>
		/// Only a DataField is kept; any other data object sets both fields to null.
		/// </summary>
		public IDataObject DataObject
		{
			set
			{
				_dataValueObject = value as DataField;

				_field = value as DataField;
			}
		}

		public IMeasuredControl MeasuredControl
		{
			get
			{
				return _measuredControl;
			}
			// Only a MeasuredControl instance is kept; any other implementation leaves the
			// property null.
			set
			{
				_measuredControl = null;
				_measuredControl = value as MeasuredControl;
			}
		}

		public virtual void CreateView()
		{
			Helper.CreateView(_measuredControl);
		}

		public virtual void RefreshView()
		{
			Helper.RefreshView(_measuredControl);
		}

		public SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
		{
			// Calculate TextBox
			return ControlMeasurement.CalculateSize(this, availableWidth, availableHeight);
		}

		public FontInfo Font
		{
			get
			{
				var hasFont = this._measuredControl.BaseControl as IHasFont;
				if (hasFont != null)
					return hasFont.Font;
				return null;
			}
		}

		// Needed for watermark
		public FontInfo WatermarkFont
		{
			get
			{
				var hasWatermark = this._measuredControl.BaseControl as IHasWatermark;
				if (hasWatermark != null)
					return hasWatermark.WatermarkFont;
				return null;
			}
		}

		/// <summary>
		/// Compound padding is in pixels and is divided by density to match the measured text; 20
		/// pixels of vertical padding at density 2 add 10.
		/// </summary>
		public SizeF GetTextSize(string s, FontInfo fontInfo)
		{
			var size = AndroidConverter.CalculateTextSize(s, fontInfo);
			//Textbox with padding/margin]
			var textAddHeight = this.CompoundPaddingTop + this.CompoundPaddingBottom;
			var textAddWidth = this.CompoundPaddingLeft + this.CompoundPaddingRight;
			float height = size.Height + textAddHeight / Helper.DisplayMetrics.Density;
			size.Width += textAddWidth / Helper.DisplayMetrics.Density;
			size.Height = height;
			return size;
		}

		public bool CalculatesControlDimensions { get { return true; } }

		public bool ContainsImages { get { throw new NotImplementedException(); } }

		/// <summary>
		/// When the control already has formatted text, its own content is measured and the string
		/// argument is ignored.
		/// </summary>
		public SizeF CalculateDimensions(string s, float availableWidth, float availableHeight, bool multiLine = false, FontInfo fontInfo = null)
		{
			var calculatedSize = new SizeF();
			if (TextFormatted != null)
			{

				calculatedSize = AndroidConverter.CalculateTextSize2(this,
					fontInfo, availableWidth);
			}
			else
			{
				calculatedSize = AndroidConverter.CalculateTextSize2(s,
					fontInfo, availableWidth);
			}
			return calculatedSize;
		}

		/// <summary>
		/// Text size in pixels converted to layout units, so 32 pixels at density 2 give 16; the
		/// minimal height uses the same value.
		/// </summary>
		public float MinimalNativeWidth
		{
			get
			{             
					return System.Convert.ToSingle(TextSize / Helper.DisplayMetrics.Density);
			}
		}

		public float MinimalNativeHeight
		{
			get
			{              
					return System.Convert.ToSingle(TextSize / Helper.DisplayMetrics.Density);
			}
		}

		public int DefaultTextLength
		{
			get
			{
					return 10;
			}
		}

		public float AddToCalculatedHeight
		{
			get
			{
					// Five pixels expressed in layout units, so density 2 gives 2.5.
					return System.Convert.ToSingle(5f / Helper.DisplayMetrics.Density);
			}
		}

		// we need this params for combo boxes and radiobutton
		public float AddToCalculatedWidth
		{
			get
			{
				// Thirty pixels expressed in layout units, so density 2 gives 15.
				return System.Convert.ToSingle(30f / Helper.DisplayMetrics.Density);
			}
		}

		#region IHas interfaces
		public ICalculatesTextSize CalculatesTextSize
		{
			get { return this; }
		}

		public IHasDataField HasDataField
		{
			get { return this; }
		}

		public IHasFontInfo HasFontInfo
		{
			get { return this; }
		}

		public IHasSizeConstraints HasSizeConstraints
		{
			get { return this; }
		}

		/// <summary>
		/// Null unless a subclass implements IContainsRichText, since this class does not.
		/// </summary>
		public IContainsRichText ContainsRichText
		{
			get { return this as IContainsRichText; }
		}
		#endregion

		/// <summary>
		/// Unlike the public DataKind, which always answers Field, this explicit member reports the
		/// bound field's own kind.
		/// </summary>
		DataKind IBindToDataObject.DataKind
		{
			get { return Field.Kind; }
		}

		IDataObject IBindToDataObject.DataObject
		{
			set
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// The key sent with every SearchRequested; set from the field in the constructor and
		/// changeable afterwards.
		/// </summary>
		public string ActiveKey
		{
			get { return _activeSearchKey; }
			set { _activeSearchKey = value; }
		}

		public string FieldName
		{
			// Name of the bound data value object; requires a data object to be present.
			get
			{
				return _dataValueObject.Name;
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		// for the lookupcontrol interface
		public void SetSearchResult(ISearchResult result)
		{
			// we assume we run on the main thread
			OnSearchResult(this, result, 0);
		}

		void lookupAdapter_SelectRecord(object sender, SelectRecordEventArgs e)
		{
		}

		protected IDataValueObject _dataValueObject;

		/// <summary>
		///   Returns the Field or other Blaise datalink. The data link for this control may not be available at all
		///   times. E.g for arrays and control used in templates as placeholder (e.g. a YesNoControl when a Range is Yes,No).
		/// </summary>
		/// <returns>A DataField. Otherwise null</returns>
		public IDataValueObject GetDataValueObject()
		{
			return _dataValueObject;
		}

		string IBlaiseLookupControl.Value
		{
            get
            {
				throw new NotImplementedException();
            }
            set
            {
				throw new NotImplementedException();
            }
        }

		private string _returnField;
		private string _activeSearchKey;
		public int? StartIndex { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
		public int? MaximumResultCount { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

		public IHasGetDataValueObject HasGetDataValueObject => this;
		public event EventHandler<SearchEventArgs> SearchRequested;
		
    }
}
