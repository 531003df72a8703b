/*
 * Copies the layout settings of an IBaseControl into its own fields, so measurement code can read
 * and change them without going back to the source control. SetBaseControl first resets every
 * field to a default, then copies grid position, alignment, size, margin and visibility, and
 * finally probes optional interfaces for scrolling, text, border, corner radius, font, watermark
 * and text margin. The properties read and replace these copies, and the *Defined methods hand
 * them back in the out-argument form the source control uses, always reporting true. The
 * constructor must create the width, height and margin objects before SetBaseControl writes into
 * them.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;

namespace PritaNor.Blaise.Layout.Measurement {
	public class MeasuredBaseControl : IBaseControlExplicit, IPoolable
	{
	    /// <summary>
	    /// The wrapped control; the fields below are copies taken from it by SetBaseControl, and
	    /// replacing them through the properties leaves the control unchanged.
	    /// </summary>
	    protected IBaseControl _baseControl;
		protected int _rowIndex;
		protected int _columnIndex;
		protected int _rowSpan;
		protected int _colSpan;
		protected HorizontalAlignment _horizontalAlignment;
		protected VerticalAlignment _verticalAlignment;
		protected IBrush _background;
		protected PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit _height;
		protected PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit _width;
		protected PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness _margin;
		protected PritaNor.Blaise.Runtime.DataContract.Layout.Types.Visibility _visibility;
		protected String _ID;
		protected bool _isPanel;
		protected bool _isGrid;
		protected bool _isVerticalScrollable;
		protected bool _isHorizontalScrollable;
		protected IRichText _text;
		protected ControlKind _controlKind;
		protected PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness _borderWidth;
		protected IColor _borderColor;
		protected PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness _textMargin;
		protected CornerRadius _cornerRadius;
		protected FontInfo _font;		
		protected FontInfo _watermarkFont;
		protected String _watermark;
		
		/// <summary>
		/// Creates the width, height and margin objects first, because SetBaseControl sets their
		/// members instead of replacing them. With a null control nothing else is set, so RowSpan
		/// and ColSpan stay 0 instead of the default of 1 used for a real control.
		/// </summary>
		internal MeasuredBaseControl(IBaseControl baseControl){
			_width = new PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit();
			_height = new PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit();
			_margin = new PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness();
			SetBaseControl(baseControl);
		}
		
		public PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness BorderWidth {
			get { return _borderWidth; }
			set { _borderWidth = value; }
		}

		public IColor BorderColor {
			get 
			{ 
				return _borderColor; 
			}
			set { _borderColor = value; }
		}
		
		public PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness TextMargin {
			get { return _textMargin; }
			set { _textMargin = value; }
		}
		
		public CornerRadius CornerRadius
		{
			get { return _cornerRadius; }
			set { _cornerRadius = value; }
		}
		
		public ControlKind ControlKind
		{
			get { return _controlKind; }
			set { _controlKind = value; }
		}
		
		public IRichText Text
		{
			get { return _text; }
			set { _text = value; }
		}
		
		public FontInfo Font {
			get { return _font; }
			set { _font = value; }
		}
	
		public FontInfo WatermarkFont
		{
			get { return _watermarkFont; }
			set { _watermarkFont = value; }
		}
		
		public String Watermark 
		{
			get { return _watermark; }
			set { _watermark = value; }
		}
		
		public IBrush GetBackground()
		{
			return _background;
		}
		
	    /// <summary>
	    /// Setting a control re-runs SetBaseControl, so every value changed through the other
	    /// properties is replaced by a fresh copy; setting null only clears the reference and
	    /// leaves the old values.
	    /// </summary>
	    public IBaseControl BlaiseBaseControl 
		{ 
			get
			{
				return _baseControl;
			}
			
			set
			{
				SetBaseControl(value);
			}
		}
		
	    public int RowIndex
		{
			get
			{
				return _rowIndex;
			}
			
			set
			{
				_rowIndex = value;
			}
		}
		
	    public int ColumnIndex 
		{
			get
			{
				return _columnIndex;
			}
			
			set
			{
				_columnIndex = value;
			}
		}
		
	    public int RowSpan 
		{
			get
			{
				return _rowSpan;
			}
			
			set
			{
				_rowSpan = value;
			}
		}
		
	    public int ColSpan 
		{
			get
			{
				return _colSpan;
			}
			
			set
			{
				_colSpan = value;				
			}
		}
		
	    public HorizontalAlignment HorizontalAlignment 
		{
			get
			{
				return _horizontalAlignment;
			}
			
			set
			{
				_horizontalAlignment = value;
			}
		}
		
	    public VerticalAlignment VerticalAlignment 
		{
			get
			{
				return _verticalAlignment;
			}
			
			set
			{
				_verticalAlignment = value;
			}
		}
		
	   public IBrush Background 
		{
			get
			{
				return _background;
			}
			
			set
			{
				_background = value;
			}
		}
		
	    public PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit Height 
		{
			get
			{
				return _height;
			}
			
			set
			{
				_height = value;
			}
		}
		
	    public PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness Margin 
		{
			get
			{
				return _margin;
			}
			
			set
			{
				_margin = value;
			}
		}
		
	    public PritaNor.Blaise.Runtime.DataContract.Layout.Types.Visibility Visibility 
		{
			get
			{
				return _visibility;
			}
			
			set
			{
				_visibility = value;
			}
		}
		
	    public PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit Width 
		{
			get
			{
				return _width;
			}
			
			set
			{
				_width = value;
			}
		}
		
	    public String ID 
		{
			get
			{
				return _ID;
			}
			
			set
			{
				_ID = value;
			}
		}
		
		/// <summary>
		/// Snapshots a control in three stages: reset every field to a default, copy the values
		/// every IBaseControl offers, then read optional values through interface casts, where a
		/// *Defined interface takes precedence over the plain property interface.
		/// </summary>
		public void SetBaseControl(IBaseControl baseControl)
		{
			if(baseControl != null)
			{
				// Resetting first keeps nothing from a previously wrapped control; for example a
				// control without IHasFont ends with a null font instead of the earlier control's
				// font.
				_rowIndex = 0;
				_columnIndex = 0;
				_rowSpan = 1;
				_colSpan = 1;
				_horizontalAlignment = HorizontalAlignment.Left;
				_verticalAlignment = VerticalAlignment.Top;
				_background = null;
				_height.UnitType = UnitType.Auto;
				_height.Value = 0;
				_width.UnitType = UnitType.Auto;
				_width.Value = 0;
				_margin.Left = 0;
				_margin.Top = 0;
				_margin.Right = 0;
				_margin.Bottom = 0;
				_visibility = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Visibility.Visible;
				_isGrid = false;
				_isPanel = false;
				_ID = null;
				_isVerticalScrollable = false;
				_isHorizontalScrollable = false;
				_borderWidth = null;
				_borderColor = null;
				_cornerRadius = null;
				_font = null;
				_watermarkFont = null;
				_watermark = null;
				_textMargin = null;
				_text = null;
				
				// Has to be assigned before the lookups below, since the border color fallback,
				// the border width lookups and the corner radius fallback cast _baseControl rather
				// than the parameter.
				_baseControl = baseControl;
				_rowIndex = baseControl.RowIndex;
				_columnIndex = baseControl.ColumnIndex;
				_rowSpan = baseControl.RowSpan;
				_colSpan = baseControl.ColSpan;	
				// An out argument is always written by the callee, so these three calls replace
				// the defaults above with whatever the control writes, whether it returns true or
				// false.
				baseControl.HorizontalAlignmentDefined(out _horizontalAlignment);
				baseControl.VerticalAlignmentDefined(out _verticalAlignment);
				baseControl.BackgroundDefined(out _background);
				
				Unit height;
				// Only a defined height replaces the Auto, 0 default; its unit type and value are
				// copied into _height instead of assigning height itself.
				if(baseControl.HeightDefined(out height))
				{
					_height.UnitType = height.UnitType;
					_height.Value = height.Value;
				}
				
				Unit width;
				if(baseControl.WidthDefined(out width))
				{
					_width.UnitType = width.UnitType;
					_width.Value = width.Value;
				}
				
				PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness margin;
				// Copied side by side, so _margin stays a separate Thickness from the control's
				// own; an undefined margin stays 0 on all four sides.
				if(baseControl.MarginDefined(out margin))
				{
					_margin.Left = margin.Left;
					_margin.Top = margin.Top;
					_margin.Right = margin.Right;
					_margin.Bottom = margin.Bottom;
				}
				_visibility = baseControl.Visibility;
				
				_isGrid = baseControl is IGrid;
				_isPanel = baseControl is IPanel;
				_ID = baseControl.ID;
				_isVerticalScrollable = false;
				_isHorizontalScrollable = false;
				
	            _controlKind = Util.GetControlKind(Util.GetControlKind(baseControl));
				
				IHasScrollBars hasScrollbars = baseControl as IHasScrollBars;
				if(hasScrollbars != null)
				{
					// Both and Auto make the control scrollable both ways, Vertical only
					// vertically, Horizontal only horizontally, and any other value leaves both
					// flags false.
					_isVerticalScrollable = hasScrollbars.ScrollBars == ScrollBars.Vertical ||	hasScrollbars.ScrollBars == ScrollBars.Both ||	hasScrollbars.ScrollBars == ScrollBars.Auto;
					_isHorizontalScrollable = hasScrollbars.ScrollBars == ScrollBars.Horizontal || hasScrollbars.ScrollBars == ScrollBars.Both ||	hasScrollbars.ScrollBars == ScrollBars.Auto;				
				}
				
				//Figure out if it has a text member defined
				IHasGetText hasTextBaseControl = baseControl as IHasGetText;
				// The reset above clears the text, so a control without text leaves it null.
				if(hasTextBaseControl != null)
				{
					_text = hasTextBaseControl.GetText();
				}
				
				//Determine availability of BorderColor for control
				IHasBorderColorDefined hasBorderColorEx = baseControl as IHasBorderColorDefined;
				// A control that implements IHasBorderColorDefined is never read through
				// IHasBorderColor; if it reports no color, _borderColor keeps the null set by the
				// reset.
				if(hasBorderColorEx != null)
				{
					PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color color = null;
					if(hasBorderColorEx.BorderColorDefined(out color))
					{
						_borderColor = color;
					}
				}
				else
				{
					IHasBorderColor hasBorderColobaseControl = _baseControl as IHasBorderColor;
					if(hasBorderColobaseControl != null)
					{
						_borderColor = hasBorderColobaseControl.BorderColor;
					}
				}
				
				//Determine availability of BorderWidth for control
				IHasBorderWidthDefined hasBorderWidthEx = _baseControl as IHasBorderWidthDefined;
				// Three sources in order: a defined Thickness, then a Thickness from
				// IHasBorderWidth2, then a single int from IHasBorderWidth; as with border color,
				// a control with the Defined interface that reports nothing gets no fallback.
				if(hasBorderWidthEx != null)
				{
					PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness thickness = null;
					if(hasBorderWidthEx.BorderWidthDefined(out thickness))
					{
						_borderWidth = thickness;
					}
				}
				else
				{
					IHasBorderWidth2 hasBorderWidth2 = _baseControl as IHasBorderWidth2;
					if(hasBorderWidth2 != null)
					{
						_borderWidth = hasBorderWidth2.BorderWidth;
					}
					else
					{
						IHasBorderWidth hasBorderWidth = _baseControl as IHasBorderWidth;
						if(hasBorderWidth != null)
						{
							int width2 = hasBorderWidth.BorderWidth;
							// The int applies to every side, so a width of 2 becomes Left, Top,
							// Right and Bottom of 2.
							_borderWidth = new PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness(){Bottom=width2,Left=width2,Right=width2,Top=width2};
						}
					}
				}
				
				//Determine availability of CornerRadius for control
				IHasCornerRadiusDefined  hasCornerRadiusEx = baseControl as IHasCornerRadiusDefined;
				// Same precedence as border color: the Defined interface wins, and
				// IHasCornerRadius is read only when it is not implemented.
				if(hasCornerRadiusEx != null)
				{
					CornerRadius cornerRadius = default(CornerRadius);
					if(hasCornerRadiusEx.CornerRadiusDefined(out cornerRadius))
					{
						_cornerRadius = cornerRadius;
					}
				}
				else
				{
					IHasCornerRadius hasCornerRadius = _baseControl as IHasCornerRadius;
					if(hasCornerRadius != null)
					{
						_cornerRadius = hasCornerRadius.CornerRadius;
					}
				}
				
				IHasFont hasFontBaseControl = baseControl as IHasFont;
				if(hasFontBaseControl != null)
				{
					_font = hasFontBaseControl.Font;
				}
				
	            IHasWatermark hasWatermarkBaseControl = baseControl as IHasWatermark;
				if(hasWatermarkBaseControl != null)
				{
					_watermarkFont = hasWatermarkBaseControl.WatermarkFont;
					_watermark = hasWatermarkBaseControl.Watermark;
	            }
				
				IHasTextMarginDefined hasTextMarginEx = baseControl as IHasTextMarginDefined;
				if(hasTextMarginEx != null)
				{
					PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness thickness = null;
					// The return value is not checked, so whatever the call writes to the out
					// argument is stored, whether the margin is defined or not.
					hasTextMarginEx.TextMarginDefined(out thickness);
					_textMargin = thickness;
				}
				else
				{
					IHasTextMargin hasTextMargin = baseControl as IHasTextMargin;
					if(hasTextMargin != null)
					{
						_textMargin = hasTextMargin.TextMargin;
					}
				}
			}
			else
			{
				// Only the reference is cleared; every other field keeps the last control's values
				// until a non-null control is set.
				_baseControl = null;
			}
		}
		
		public void Reset()
		{
			SetBaseControl(null);
		}
		
		/// <summary>
		/// Does nothing, and IsInPool reports false, so this object is not handed back to any pool.
		/// </summary>
		public void Release() 
		{
		
		}
		
		public bool IsInPool
		{
			get { return false; }
		}
		
		/// <summary>
		/// Each *Defined method always returns true and hands out the stored copy, so a reader of
		/// this object treats every value as set, including defaults such as Auto size or zero
		/// margin.
		/// </summary>
		public bool HorizontalAlignmentDefined(out HorizontalAlignment aligment)
		{
			aligment = _horizontalAlignment;
			return true;
		}
		
		public bool VerticalAlignmentDefined(out VerticalAlignment aligment)
		{
			aligment = _verticalAlignment;
			return true;
		}
		
		public bool HeightDefined(out Unit height)
		{
			height = _height;
			return true;
		}
		
		public bool WidthDefined(out Unit width)
		{
			width = _width;
			return true;
		}
		
		public bool MarginDefined(out Runtime.DataContract.Layout.Types.Thickness margin)
		{
			margin = _margin;
			return true;
		}
		
		public bool BackgroundDefined(out IBrush brush)
		{
			brush = _background;
			return true;
		}
	}
}
