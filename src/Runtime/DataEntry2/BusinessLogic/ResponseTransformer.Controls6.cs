/*
 * Converts a tree of layout controls into the matching data-contract controls whose type names end
 * in 6. Convert6 switches on the control's Kind and builds the matching contract object. A CopyTo
 * overload, chosen by the explicit interface or class the object is cast to, fills the shared
 * properties, and then the kind-specific values are set through DataConversion.TypesConvert,
 * ActionDataContractConvert and the Convert6, Convert4 and Convert2 overloads. Grids and panels
 * recurse into their children, so one call converts a whole subtree. After the switch, enabled
 * state, screen reader text, tooltip and custom properties are set the same way for every kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Layout.Controls;
using System.Collections.Concurrent;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.RouteEngineFacade;
using PritaNor.Blaise.Runtime.DataContract.Common.Language;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using BaseControl = PritaNor.Blaise.Layout.Controls.BaseControl;
using CategoryButton = PritaNor.Blaise.Layout.Controls.CategoryButton;
using CategoryCheckBox = PritaNor.Blaise.Layout.Controls.CategoryCheckBox;
using CategoryRadioButton = PritaNor.Blaise.Layout.Controls.CategoryRadioButton;
using ClassificationControl = PritaNor.Blaise.Layout.Controls.ClassificationControl;
using ControlKind = PritaNor.Blaise.Layout.Controls.ControlKind;
using Ellipse = PritaNor.Blaise.Layout.Controls.Ellipse;
using Grid = PritaNor.Blaise.Layout.Controls.Grid;
using LanguageSelector = PritaNor.Blaise.Layout.Controls.LanguageSelector;
using Panel = PritaNor.Blaise.Layout.Controls.Panel;
using ParallelTabs = PritaNor.Blaise.Layout.Controls.ParallelTabs;
using Rectangle = PritaNor.Blaise.Layout.Controls.Rectangle;
using HorizontalAlignment = PritaNor.Blaise.Layout.Types.HorizontalAlignment;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
	public static partial class ResponseTransformer
	{
		/// <summary>
		/// Returns a new contract control built from the given layout control. The control must not
		/// be null, because Kind is read first. Its runtime type must also match its Kind: each
		/// case casts with as, and most cases then read members of the cast result directly, so a
		/// mismatch fails with a NullReferenceException rather than a clear message. Kinds with no
		/// case throw ArgumentException.
		/// </summary>
		public static BaseControl6 Convert6(BaseControl control)
		{
			// Every case below assigns a new object here, and the default case throws rather than
			// leaving it null.
			BaseControl6 result = null;
			switch (control.Kind)
			{
				case ControlKind.Grid:
					{
						Grid6 grid = new Grid6();
						// The interface cast selects which CopyTo overload fills the grid's own
						// properties; the children are converted separately below.
						CopyTo(control as Grid, (IGridExplicit)grid);

						List<BaseControl6> children = new List<BaseControl6>();
						// Each child is converted by a recursive call, so nested grids and panels
						// are converted depth first, and the child order is kept in the resulting
						// array.
						foreach (BaseControl c in (control as Grid).Children)
						{
							BaseControl6 c6 = Convert6(c);
							// A null conversion is dropped rather than stored, so Children holds
							// only converted controls and can be shorter than the source list; for
							// example, three source children with one null result give an array of
							// two.
							if (c6 != null)
								children.Add(c6);
						}
						grid.Children = children.ToArray();

						result = grid;
					}
					break;
				case ControlKind.Panel:
					{
						Panel6 panel = new Panel6();
						var panelControl = control as Panel;
						CopyTo(panelControl, (IPanelExplicit)panel);

						// A panel without a child keeps the contract's default Child. Passing null
						// into the recursive call would fail as soon as it read Kind.
						if (panelControl.Child != null)
						{
							panel.Child = Convert6(panelControl.Child);
						}

						// The typed corner radius is converted by TypesConvert; buttons, category
						// buttons and rectangles convert theirs the same way.
						panel.CornerRadius = DataConversion.TypesConvert.Convert(panelControl.CornerRadius.TypedValue);

						result = panel;
					}
					break;
				case ControlKind.Button:
					{
						Button6 button = new Button6();
						var buttonControl = control as PritaNor.Blaise.Layout.Controls.Button;
						CopyTo(buttonControl, (IButtonExplicit)button);

						// The click action is converted together with the root's ID and root
						// prefix; image controls and hyperlinks pass the same pair.
						button.OnClick = DataConversion.ActionDataContractConvert.Convert4(buttonControl.OnClick, buttonControl.Root.ID, buttonControl.RootPrefix);

						// Text combines the rich text and font definition with an alignment taken
						// from GetHorizontalTextAlignment, whereas most text-bearing kinds below
						// read HorizontalTextAlignment.TypedValue directly; suppress and
						// special-answer buttons use the method as well.
						button.Text = Convert6(buttonControl.Text.TypedValue, buttonControl.FontName.FontDefinition, buttonControl.GetHorizontalTextAlignment());
						button.BorderWidth = DataConversion.TypesConvert.Convert(buttonControl.BorderWidth.TypedValue);
						button.CornerRadius = DataConversion.TypesConvert.Convert(buttonControl.CornerRadius.TypedValue);

						result = button;
					}
					break;
				case ControlKind.SuppressButton:
					{
						// Unlike Button, this case converts no OnClick, but it copies BorderColor
						// in addition to the border width and corner radius.
						SuppressButton6 button = new SuppressButton6();
						var buttonControl = control as PritaNor.Blaise.Layout.Controls.SuppressButton;
						CopyTo(buttonControl, (ISuppressButtonExplicit)button);

						button.Text = Convert6(buttonControl.Text.TypedValue, buttonControl.FontName.FontDefinition, buttonControl.GetHorizontalTextAlignment());
						button.BorderWidth = DataConversion.TypesConvert.Convert(buttonControl.BorderWidth.TypedValue);
						button.BorderColor = DataConversion.TypesConvert.Convert(buttonControl.BorderColor.TypedValue);
						button.CornerRadius = DataConversion.TypesConvert.Convert(buttonControl.CornerRadius.TypedValue);

						result = button;
					}
					break;
				case ControlKind.CategoryCheckBox:
					{
						CategoryCheckBox6 checkBox = new CategoryCheckBox6();
						CopyTo(control as CategoryCheckBox, (ICategoryCheckBoxExplicit)checkBox);

						result = checkBox;
					}
					break;
				case ControlKind.CategoryRadioButton:
					{
						CategoryRadioButton6 rb = new CategoryRadioButton6();
						CopyTo(control as CategoryRadioButton, (ICategoryRadioButtonExplicit)rb);

						result = rb;
					}
					break;
				case ControlKind.ClassificationControl:
					{
						ClassificationControl6 classification = new ClassificationControl6();
						var inputControl = control as ClassificationControl;
						CopyTo(inputControl, (IClassificationControlExplicit)classification);

						// The watermark definition is passed on unchanged, while its font
						// definition goes through TypesConvert; every input kind below repeats
						// this pair.
						classification.Watermark = inputControl.WatermarkDefinition;
						classification.WatermarkFont = DataConversion.TypesConvert.Convert(inputControl.WatermarkFontName.FontDefinition);

						result = classification;
					}
					break;
				case ControlKind.StringTextBox:
					{
						StringTextBox6 text = new StringTextBox6();
						var textControl = control as PritaNor.Blaise.Layout.Controls.StringTextBox;
						CopyTo(textControl, (IStringTextBoxExplicit)text);

						text.Watermark = textControl.WatermarkDefinition;
						text.WatermarkFont = DataConversion.TypesConvert.Convert(textControl.WatermarkFontName.FontDefinition);
						// Of all the kinds here, only string text boxes carry a password
						// character.
						text.PasswordChar = textControl.PasswordChar.TypedValue;
                        
						result = text;
					}
					break;
				case ControlKind.NumberTextBox:
					{
						NumberTextBox6 text = new NumberTextBox6();
						var textControl = control as PritaNor.Blaise.Layout.Controls.NumberTextBox;
						CopyTo(textControl, (INumberTextBoxExplicit)text);

						text.Watermark = textControl.WatermarkDefinition;
						text.WatermarkFont = DataConversion.TypesConvert.Convert(textControl.WatermarkFontName.FontDefinition);

						result = text;
					}
					break;
				case ControlKind.DateControl:
					{
						DateControl6 date = new DateControl6();
						var dateControl = control as PritaNor.Blaise.Layout.Controls.DateControl;
						CopyTo(dateControl, (IDateControlExplicit)date);

						date.Watermark = dateControl.WatermarkDefinition;
						date.WatermarkFont = DataConversion.TypesConvert.Convert(dateControl.WatermarkFontName.FontDefinition);
						// Date and time controls also carry an Appearance value, converted by
						// TypesConvert.
						date.Appearance = DataConversion.TypesConvert.Convert(dateControl.Appearance.TypedValue);

						result = date;
					}
					break;
				case ControlKind.TimeControl:
					{
						TimeControl6 time = new TimeControl6();
						var timeControl = control as PritaNor.Blaise.Layout.Controls.TimeControl;
						CopyTo(timeControl, (ITimeControlExplicit)time);

						time.Watermark = timeControl.WatermarkDefinition;
						time.WatermarkFont = DataConversion.TypesConvert.Convert(timeControl.WatermarkFontName.FontDefinition);
						time.Appearance = DataConversion.TypesConvert.Convert(timeControl.Appearance.TypedValue);

						result = time;
					}
					break;
				case ControlKind.DropDownList:
					{
						DropDownList6 dropDownList = new DropDownList6();
						var ddlControl = control as PritaNor.Blaise.Layout.Controls.DropDownList;
						CopyTo(ddlControl, (IDropDownListExplicit)dropDownList);

						dropDownList.Watermark = ddlControl.WatermarkDefinition;
						dropDownList.WatermarkFont = DataConversion.TypesConvert.Convert(ddlControl.WatermarkFontName.FontDefinition);
						// Each rich text item of the list is converted with the control's font and
						// alignment, and the resulting sequence is turned into an array.
						dropDownList.RichTextItems = Convert6(ddlControl.RichTextItems, ddlControl.FontName.FontDefinition, ddlControl.HorizontalTextAlignment.TypedValue).ToArray();

						result = dropDownList;
					}
					break;
				case ControlKind.ResponseRadioButton:
					{
						// Response radio buttons map to the general ResponseControl6 type rather
						// than to a type named after their own kind.
						ResponseControl6 rb = new ResponseControl6();
						CopyTo(control as ResponseRadioButton, (IResponseControlExplicit)rb);

						result = rb;
					}
					break;
				case ControlKind.LookupControl:
					{
						LookupControl6 lc = new LookupControl6();
						var ddlControl = control as PritaNor.Blaise.Layout.Controls.LookupControl;
						CopyTo(ddlControl, (ILookupControlExplicit)lc);

						lc.Watermark = ddlControl.WatermarkDefinition;
						lc.WatermarkFont = DataConversion.TypesConvert.Convert(ddlControl.WatermarkFontName.FontDefinition);

						result = lc;
					}
					break;
				case ControlKind.ErrorText:
					{
						ErrorTextControl6 text = new ErrorTextControl6();
						var textControl = control as ErrorText;
						CopyTo(textControl, (IErrorTextControlExplicit)text);

						text.Text = Convert6(textControl.Text.TypedValue, textControl.FontName.FontDefinition, textControl.HorizontalTextAlignment.TypedValue);

						result = text;
					}
					break;
				case ControlKind.CategoryButton:
					{
						CategoryButton6 button = new CategoryButton6();
						var buttonControl = control as CategoryButton;
						CopyTo(buttonControl, (ICategoryButtonExplicit)button);

						button.Text = Convert6(buttonControl.Text.TypedValue, buttonControl.FontName.FontDefinition, buttonControl.HorizontalTextAlignment.TypedValue);

						button.BorderWidth = DataConversion.TypesConvert.Convert(buttonControl.BorderWidth.TypedValue);
						button.CornerRadius = DataConversion.TypesConvert.Convert(buttonControl.CornerRadius.TypedValue);

						result = button;
					}
					break;
				// Eight text-only kinds share one TextControl6 conversion. They are all read
				// through the common TextControl layout type, so a kind added to these labels must
				// be of that type; otherwise the as cast yields null and reading Text throws.
				case ControlKind.CategoryText:
				case ControlKind.Label:
				case ControlKind.DatamodelText:
				case ControlKind.FieldText:
				case ControlKind.GroupText:
				case ControlKind.PageIndex:
				case ControlKind.SpecialAnswerText:
				case ControlKind.SystemErrorText:
					{
						TextControl6 text = new TextControl6();
						var textControl = control as PritaNor.Blaise.Layout.Controls.TextControl;
						CopyTo(textControl, (ITextControlExplicit)text);

						text.Text = Convert6(textControl.Text.TypedValue, textControl.FontName.FontDefinition, textControl.HorizontalTextAlignment.TypedValue);

						result = text;
					}
					break;
				case ControlKind.ImageControl:
					{
						ImageControl6 image = new ImageControl6();
						var imageControl = control as PritaNor.Blaise.Layout.Controls.ImageControl;
						CopyTo(imageControl, (IImageControlExplicit)image);

						// Source and URI are copied as plain typed values, opacity is copied
						// without conversion, and the pixel size is taken straight from the layout
						// control.
						image.Source = imageControl.Source.TypedValue;
						image.URI = imageControl.URI.TypedValue;
						image.Opacity = imageControl.Opacity.TypedValue;
						image.Stretch = DataConversion.TypesConvert.Convert(imageControl.Stretch.TypedValue);
						image.OnClick = DataConversion.ActionDataContractConvert.Convert4(imageControl.OnClick, imageControl.Root.ID, imageControl.RootPrefix);
						image.PixelWidth = imageControl.PixelWidth;
						image.PixelHeight = imageControl.PixelHeight;
						result = image;
					}
					break;
				case ControlKind.Hyperlink:
					{
						HyperLink6 link = new HyperLink6();
						var linkControl = control as PritaNor.Blaise.Layout.Controls.Hyperlink;
						CopyTo(linkControl, (IHyperLinkExplicit)link);

						link.OnClick = DataConversion.ActionDataContractConvert.Convert4(linkControl.OnClick, linkControl.Root.ID, linkControl.RootPrefix);
						link.Text = Convert6(linkControl.Text.TypedValue, linkControl.FontName.FontDefinition, linkControl.HorizontalTextAlignment.TypedValue);
						// Hyperlinks also carry both text alignments as separate converted
						// properties, besides the horizontal alignment already applied inside
						// Text.
						link.HorizontalTextAlignment = DataConversion.TypesConvert.Convert(linkControl.HorizontalTextAlignment.TypedValue);
						link.VerticalTextAlignment = DataConversion.TypesConvert.Convert(linkControl.VerticalTextAlignment.TypedValue);

						result = link;
					}
					break;
				case ControlKind.LanguageSelector:
					{
						LanguageSelector6 selector = new LanguageSelector6();
						CopyTo(control as LanguageSelector, (ILanguageSelectorExplicit)selector);

						result = selector;
					}
					break;
				case ControlKind.ParallelTabs:
					{
						ParallelTabs6 pt = new ParallelTabs6();
						var ptControl = control as ParallelTabs;
						CopyTo(ptControl, (IParallelTabsExplicit)pt);

						// Rich text items use the control's own alignment. Screen reader items go
						// through Convert4 with no font or alignment. Tooltip items always use
						// left alignment with the tooltip font, whatever the control's alignment.
						pt.RichTextItems = Convert6(ptControl.RichTextItems, ptControl.FontName.FontDefinition, ptControl.HorizontalTextAlignment.TypedValue).ToArray();
						pt.ScreenReaderTextItems = Convert4(ptControl.ScreenReaderTextItems).ToArray();
						pt.ToolTipItems = Convert6(ptControl.ToolTipItems, ptControl.ToolTipFontName.FontDefinition, HorizontalAlignment.Left).ToArray();

						result = pt;
					}
					break;
				case ControlKind.Ellipse:
					{
						Ellipse6 el = new Ellipse6();
						CopyTo(control as Ellipse, (IEllipseExplicit)el);

						result = el;
					}
					break;
				case ControlKind.Line:
					{
						Line6 li = new Line6();
						CopyTo(control as PritaNor.Blaise.Layout.Controls.Line, (ILineExplicit)li);

						result = li;
					}
					break;
				case ControlKind.Rectangle:
					{
						Rectangle6 rect = new Rectangle6();
						var rectControl = control as Rectangle;
						CopyTo(rectControl, (IRectangleExplicit)rect);

						rect.CornerRadius = DataConversion.TypesConvert.Convert(rectControl.CornerRadius.TypedValue);

						result = rect;
					}
					break;
				case ControlKind.IndexItemButton:
					{
						IndexItemButton6 ibutton = new IndexItemButton6();
						// The cast is to the BindableButton6 class rather than to an explicit
						// interface, so the bindable-button overload of CopyTo does the shared
						// copy; language and parallel buttons below do the same.
						CopyTo(control as PritaNor.Blaise.Layout.Controls.IndexItemButton, (BindableButton6)ibutton);

						// The Convert2 result is cast with as, so a reference that converts to
						// another type leaves Reference null instead of throwing.
						ibutton.Reference = Convert2(((PritaNor.Blaise.Layout.Controls.IndexItemButton)control).Reference) as SectionReference2;

						result = ibutton;
					}
					break;
				case ControlKind.EnumerationTextBox:
					{
						EnumerationTextBox6 enumtext = new EnumerationTextBox6();
						var textControl = control as PritaNor.Blaise.Layout.Controls.EnumerationTextBox;
						// Enumeration, set and lookup text boxes and the number slider are copied
						// through the general IInputControlExplicit overload; only the watermark
						// and their own extra fields are set afterwards.
						CopyTo(textControl, (IInputControlExplicit)enumtext);

						enumtext.Watermark = textControl.WatermarkDefinition;
						enumtext.WatermarkFont = DataConversion.TypesConvert.Convert(textControl.WatermarkFontName.FontDefinition);

						result = enumtext;
					}
					break;
				case ControlKind.SetTextBox:
					{
						SetTextBox6 settext = new SetTextBox6();
						var textControl = control as PritaNor.Blaise.Layout.Controls.SetTextBox;
						CopyTo(textControl, (IInputControlExplicit)settext);

						settext.Watermark = textControl.WatermarkDefinition;
						settext.WatermarkFont = DataConversion.TypesConvert.Convert(textControl.WatermarkFontName.FontDefinition);

						result = settext;
					}
					break;
				case ControlKind.SpecialAnswerButton:
					{
						SpecialAnswerButton6 spBtn = new SpecialAnswerButton6();
						var code = control as PritaNor.Blaise.Layout.Controls.SpecialAnswerButton;
						CopyTo(code, (ISpecialAnswerButtonExplicit)spBtn);

						spBtn.Text = Convert6(code.Text.TypedValue, code.FontName.FontDefinition, code.GetHorizontalTextAlignment());
						spBtn.BorderWidth = DataConversion.TypesConvert.Convert(code.BorderWidth.TypedValue);
						spBtn.CornerRadius = DataConversion.TypesConvert.Convert(code.CornerRadius.TypedValue);

						result = spBtn;
					}
					break;
				case ControlKind.SpecialAnswerCheckBox:
					{
						SpecialAnswerCheckBox6 spCheck = new SpecialAnswerCheckBox6();
						var spCkControl = control as PritaNor.Blaise.Layout.Controls.SpecialAnswerCheckBox;
						CopyTo(spCkControl, (ISpecialAnswerCheckBoxExplicit)spCheck);

						result = spCheck; 
					}
					break;
				case ControlKind.SpecialAnswerRadioButton:
					{
						SpecialAnswerRadioButton6 radioBtn = new SpecialAnswerRadioButton6();
						var radioBtnControl = control as PritaNor.Blaise.Layout.Controls.SpecialAnswerRadioButton;
						CopyTo(radioBtnControl, (ISpecialAnswerRadioButtonExplicit)radioBtn);

						result = radioBtn;
					}
					break;
				case ControlKind.LookupTextBox:
					{
						LookupTextBox6 lookuptext = new LookupTextBox6();
						var textControl = control as PritaNor.Blaise.Layout.Controls.LookupTextBox;
						CopyTo(textControl, (IInputControlExplicit)lookuptext);

						lookuptext.Watermark = textControl.WatermarkDefinition;
						lookuptext.WatermarkFont = DataConversion.TypesConvert.Convert(textControl.WatermarkFontName.FontDefinition);
						// MaximumResultCount is read through TypedValue.Value, so the conversion
						// depends on that typed value being present on the lookup text box.
						lookuptext.MaximumResultCount = textControl.MaximumResultCount.TypedValue.Value;
						lookuptext.ShowHeaders = textControl.ShowHeaders.TypedValue;

						result = lookuptext;
					}
					break;
				case ControlKind.NumberSlider:
					{
						NumberSlider6 numslider = new NumberSlider6();
						var numControl = control as PritaNor.Blaise.Layout.Controls.NumberSlider;
						// The slider is copied by casting to the base InputControl layout type,
						// while its slider-specific settings are read from numControl.
						CopyTo(control as PritaNor.Blaise.Layout.Controls.InputControl, (IInputControlExplicit)numslider);

						numslider.Watermark = numControl.WatermarkDefinition;
						numslider.WatermarkFont = DataConversion.TypesConvert.Convert(numControl.WatermarkFontName.FontDefinition);
						// The label interval comes from GetLabelInterval rather than from a typed
						// property. TicksPerInterval, like the lookup count above, is read through
						// TypedValue.Value and needs that value present.
						numslider.LabelInterval = numControl.GetLabelInterval();
						numslider.Orientation = DataConversion.TypesConvert.Convert(numControl.Orientation.TypedValue);
						numslider.TickPlacement = DataConversion.TypesConvert.Convert(numControl.TickPlacement.TypedValue);
						numslider.TicksPerInterval = numControl.TicksPerInterval.TypedValue.Value;
						numslider.ThumbSize = numControl.ThumbSize.TypedValue;
						numslider.TrackSize = numControl.TrackSize.TypedValue;

						result = numslider; 
					}
					break;
				case ControlKind.IndexControl:
					{
						IndexControl6 index = new IndexControl6();
						var indexControl = control as PritaNor.Blaise.Layout.Controls.IndexControl;
						CopyTo(indexControl, (IIndexControlExplicit)index);

						index.RichTextItems = Convert6(indexControl.RichTextItems, indexControl.FontName.FontDefinition, indexControl.HorizontalTextAlignment.TypedValue).ToArray();
						index.ScreenReaderTextItems = Convert4(indexControl.ScreenReaderTextItems).ToArray();
						index.ToolTipItems = Convert6(indexControl.ToolTipItems, indexControl.ToolTipFontName.FontDefinition, HorizontalAlignment.Left).ToArray();

						result = index;
					}
					break;
				case ControlKind.LanguageButton:
					{
						LanguageButton6 lb = new LanguageButton6();
						var lbControl = control as PritaNor.Blaise.Layout.Controls.LanguageButton;
						CopyTo(lbControl, (BindableButton6)lb);

						lb.Reference = Convert2(((PritaNor.Blaise.Layout.Controls.LanguageButton)control).Reference) as LanguageReference2;

						result = lb;
					}
					break;
				case ControlKind.ParallelButton:
					{
						ParallelButton6 pb = new ParallelButton6();
						var pbControl = control as PritaNor.Blaise.Layout.Controls.ParallelButton;
						CopyTo(pbControl, (BindableButton6)pb);

						pb.Reference = Convert2(((PritaNor.Blaise.Layout.Controls.ParallelButton)control).Reference) as ParallelReference2;

						result = pb;
					}
					break;
				// Any kind not listed above stops the whole conversion, including any enclosing
				// grid or panel, with an ArgumentException that names the kind.
				default:
					throw new ArgumentException(
						string.Format("ResponseTransformer.Convert: Unexpected control of kind {0} in page", control.Kind)
						);
			}

			// The properties shared by every kind are applied after the kind-specific copy, so
			// these assignments replace any values CopyTo may have put in the same properties.
			if (result != null)
			{
				result.Enabled = control.Enabled.TypedValue;

				result.ScreenReaderText = control.ScreenReaderTextDefinition;

				// The tooltip is converted only when a definition exists, always with left
				// alignment and the tooltip font; otherwise ToolTip keeps the contract's default.
				if (control.ToolTipDefinition != null)
					result.ToolTip = Convert6(control.ToolTipDefinition, control.ToolTipFontName.FontDefinition, HorizontalAlignment.Left);
            
				// CustomProperties is cleared on every returned control, whatever CopyTo or the
				// case code set it to.
				result.CustomProperties = null;
			}

			return result;
		}
    }
}
