/*
 * A lookup field built from a key text box with a search button laid out to its right. It
 * re-raises the text box's next-field, next-page and value-complete events with itself as sender.
 * A button click raises OnStartDialog with DialogId. A chosen key comes back through SetValue or
 * the Value setter, which write it into the field's data value and then into the text box. Sizing
 * combines the button label's text width with the fixed BUTTONWIDTH and SPACING. The child layout
 * is rebuilt from the measured desired width after CreateView and RefreshView.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Shared.App;
using Button = Android.Widget.Button;
using Convert = System.Convert;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
	public class BlaiseLookupControl : RelativeLayout, IDialog, IBlaiseLookupControl, IBindToDataObject, IBlaiseInputControl, IHasMeasuredControl, ICalculatesSize, ICalculatesTextSize, IHasSizeConstraints
	{
		private ILookupControl _baseControl;
		private BlaiseTextBox _editText;
		private Button _dialogButton;
		/// <summary>
		/// These pixel values go straight into the layout params, and the edit box gets whatever
		/// width is left. At width 280 the edit box is 280 - 140 - 3 = 137, and the button is 140
		/// wide with a 3-pixel left margin.
		/// </summary>
		private const int BUTTONWIDTH = 140;
		private const int SPACING = 3;
		private GradientDrawable _background;
		private MeasuredControl _measuredControl;

		public event EventHandler<SelectRecordEventArgs> SelectRecord;
		public event EventHandler OnNextField;
		public event EventHandler OnNextPage;

		public BlaiseLookupControl(Context context, DataField field, IBaseControl baseControl, Dictionary<string, string> systemTexts) : base(context)
		{
			// If baseControl is not an ILookupControl this is null, and the sizing members that
			// read _baseControl.Font depend on it.
			_baseControl = baseControl as ILookupControl;
			SystemTexts = systemTexts;
			_editText = new BlaiseTextBox(context);
			// The button's RightOf rule refers to this id, so the two children need distinct ids.
			_editText.Id = 100;
			_editText.Field = field;
			_editText.OnNextField += (o, e) =>
			{
				if (OnNextField != null)
				{
					OnNextField(this, e);
				}
			};
			_editText.OnNextPage += (o, e) =>
			{
				if (OnNextPage != null)
				{
					OnNextPage(this, e);
				}
			};
			_editText.ValueComplete += _editText_ValueComplete;
			_dialogButton = new Button(context);
			_dialogButton.Id = 101;
			// TryGetValue leaves searchText null when the key is missing, so the label falls back
			// to "Search" in that case and when no texts are given.
			string searchText = null;
			if (SystemTexts != null)
			{
				SystemTexts.TryGetValue("txtSearch", out searchText);
			}
			_dialogButton.Text = searchText ?? "Search";
			_dialogButton.Click += this_Click;
			// Both children must be added before UpdateInternalLayout, because UpdateViewLayout
			// only accepts views that are already children.
			AddView(_editText);
			AddView(_dialogButton);
			CreateMeasureControl();
			// This gives an initial layout at 280, the same default width GetIntrinsicSize uses,
			// until a measured width is known.
			UpdateInternalLayout(280);
		}

		public BlaiseTextBox BlaiseTextBox
		{
			get { return _editText; }
		}

		private void CreateMeasureControl()
		{
			_measuredControl = new MeasuredControl(this, _baseControl);
		}

		public void SetBackGround(IBaseControl baseControl)
		{
			IBrush brush = null;
			// Styling happens only when the base control defines a background. The text box gets
			// the brush, and the button gets a drawable with states.
			if (baseControl.BackgroundDefined(out brush))
			{
				AndroidConverter.SetBackground(_editText, brush, null);
				Drawable drawable = AndroidConverter.GetBackgroundDrawable(baseControl);
				AndroidConverter.SetBackgroundStates(_dialogButton, drawable);
			}
		}

		public Dictionary<string, string> SystemTexts { get; set; }

		public void SetTypeface(IHasFont hasfont)
		{
			if (hasfont != null)
			{
				AndroidConverter.SetTypeface(_editText, hasfont.Font, false);
				AndroidConverter.SetTypeface(_dialogButton, hasfont.Font, false);
			}
		}

		private void _editText_ValueComplete(object sender, BlaiseControlRoutedEventArgs e)
		{
			// Copying the delegate to a local before the null check keeps the check and the call
			// on the same value.
			BlaiseControlRoutedEventHandler handler = ValueComplete;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		private void this_Click(object sender, EventArgs e)
		{
			// With no subscriber the click does nothing.
			if (OnStartDialog != null)
			{
				OnStartDialog(this, new DialogEventArgs(DialogId));
			}
		}

		public void RaiseSelectRecord(SelectRecordEventArgs e)
		{
			if (SelectRecord != null)
			{
				SelectRecord(this, e);
			}
		}

		public int DialogId
		{
			// A fixed id that each click passes along in DialogEventArgs.
			get { return 1004; }
		}

		public event EventHandler<DialogEventArgs> OnStartDialog;

		public IMeasuredControl MeasuredControl
		{
			get { return _measuredControl; }
			set { _measuredControl = value as MeasuredControl; }
		}

		private void UpdateInternalLayout(int width)
		{
			RelativeLayout.LayoutParams editParams = new RelativeLayout.LayoutParams(width - BUTTONWIDTH - SPACING, ViewGroup.LayoutParams.MatchParent);
			editParams.AddRule(LayoutRules.AlignLeft);
			editParams.AddRule(LayoutRules.CenterVertical);
			_editText.LayoutParameters = editParams;
			UpdateViewLayout(_editText, editParams);
			_dialogButton.CompoundDrawablePadding = 0;
			_dialogButton.SetPadding(0, 0, 0, 0);
			RelativeLayout.LayoutParams buttonParams = new RelativeLayout.LayoutParams(BUTTONWIDTH, ViewGroup.LayoutParams.MatchParent);
			buttonParams.AddRule(LayoutRules.RightOf, _editText.Id);
			buttonParams.SetMargins(SPACING, 0, 0, 0);
			_dialogButton.LayoutParameters = buttonParams;
			UpdateViewLayout(_dialogButton, buttonParams);
		}

		public void CreateView()
		{
			Helper.CreateView(_measuredControl);
			// The cast truncates any fractional desired width.
			UpdateInternalLayout((int)_measuredControl.DesiredWidth);
		}

		public virtual void RefreshView()
		{
			Helper.RefreshView(_measuredControl);
			UpdateInternalLayout((int)_measuredControl.DesiredWidth);
		}

		public DataField Field
		{
			get { return _editText.Field; }
		}

		public bool Changed
		{
			get { return _editText.Changed; }
		}

		public void ClearChanged()
		{
			_editText.ClearChanged();
		}

		public bool AutoEnter
		{
			get { return _editText.AutoEnter; }
		}

		public event BlaiseControlRoutedEventHandler ValueComplete;

		public DataKind DataKind
		{
			get { return _editText.DataKind; }
		}

		public IDataObject DataObject
		{
			set { _editText.DataObject = value; }
		}

		/// <summary>
		/// For example, a 60x20 label with 300x25 available gives height 20 * 1.5 = 30, which stays
		/// because 25 is not larger. The width is max(300, 60 + 143) = 300. A zero text width
		/// always yields 280, whatever width is available.
		/// </summary>
		public System.Drawing.SizeF GetIntrinsicSize(float availableWidth, float availableHeight)
		{
			System.Drawing.SizeF size = AndroidConverter.CalculateTextSize(_dialogButton.Text, _baseControl.Font);
			size.Height *= 1.5f;
			if (availableHeight > size.Height)
			{
				size.Height = availableHeight;
			}
			if (size.Width <= 0f)
			{
				size.Width = 280f;
			}
			else
			{
				size.Width = Math.Max(availableWidth, size.Width + BUTTONWIDTH + SPACING);
			}
			return size;
		}

		public ICalculatesTextSize CalculatesTextSize
		{
			get { return this; }
		}

		public IHasDataField HasDataField
		{
			get { return _editText; }
		}

		public IHasFontInfo HasFontInfo
		{
			get { return this as IHasFontInfo; }
		}

		public IHasSizeConstraints HasSizeConstraints
		{
			get { return this; }
		}

		public IContainsRichText ContainsRichText
		{
			get { return this as IContainsRichText; }
		}

		public System.Drawing.SizeF GetTextSize(string s, FontInfo fontInfo)
		{
			System.Drawing.SizeF size = AndroidConverter.CalculateTextSize(s, fontInfo);
			// The text gets padding proportional to the font size: at size 10, 16 is added to the
			// width and 10 to the height.
			size.Width += Convert.ToSingle(fontInfo.Size * 1.6);
			size.Height += Convert.ToSingle(fontInfo.Size);
			return size;
		}

		public bool CalculatesControlDimensions
		{
			get { return true; }
		}

		public bool ContainsImages
		{
			get { return false; }
		}

		public System.Drawing.SizeF CalculateDimensions(string s, float availableWidth, float availableHeight, bool multiLine = false, FontInfo fontInfo = null)
		{
			// Only the button label is measured; s, multiLine and fontInfo do not affect the
			// result. Unlike GetIntrinsicSize, SPACING is not added here.
			System.Drawing.SizeF size = AndroidConverter.CalculateTextSize(_dialogButton.Text, _baseControl.Font);
			size.Width = Math.Max(availableWidth, size.Width + BUTTONWIDTH);
			size.Height = Math.Max(availableHeight, size.Height);
			return size;
		}

		public float MinimalNativeWidth
		{
			get { return BUTTONWIDTH + SPACING; }
		}

		public float MinimalNativeHeight
		{
			get { return 10f; }
		}

		public int DefaultTextLength
		{
			get
			{
				// The pixel width of the button label, rounded to the nearest integer.
				return (int)Math.Round((double)AndroidConverter.CalculateTextSize(_dialogButton.Text, _baseControl.Font).Width);
			}
		}

		public float AddToCalculatedHeight
		{
			get { return 0f; }
		}

		public float AddToCalculatedWidth
		{
			get { return BUTTONWIDTH; }
		}

		internal void SetValue(string key)
		{
			// The change origin is set to Data only while the key is written, and the previous
			// origin is restored afterwards. The data value is assigned and marked as a Response
			// before the text box text changes.
			ChangeOrigine previousOrigine = _editText.ChangeOrigine;
			_editText.ChangeOrigine = ChangeOrigine.Data;
			_editText.Field.DataValue.Assign(key);
			((ICoreDataValue)_editText.Field.DataValue).AnswerStatus = AnswerStatus.Response;
			_editText.Text = key;
			_editText.ChangeOrigine = previousOrigine;
		}

		public string ActiveKey
		{
			// The key comes from LookupAdapter for this field, and assignments have no effect.
			get { return LookupAdapter.GetActiveSearchKey(Field); }
			set { }
		}

		public string FieldName
		{
			get { return Field.Name; }
			set { }
		}

		/// <summary>
		/// The key text; setting it writes the key like a selection does.
		/// </summary>
		public string Value
		{
			get { return _editText.Text; }
			set { SetValue(value); }
		}

		public int? StartIndex { get; set; }

		public int? MaximumResultCount { get; set; }

		/// <summary>
		/// The control shows no records itself: the lookup dialog gets them through the search
		/// callback (LookupDialog.OnRetrieveLookupItems).
		/// </summary>
		public void SetSearchResult(ISearchResult result)
		{
		}

		public IHasGetDataValueObject HasGetDataValueObject
		{
			// Like HasDataField, this hands callers the inner text box rather than this control.
			get { return _editText; }
		}

		public event EventHandler<SearchEventArgs> SearchRequested;
	}
}
