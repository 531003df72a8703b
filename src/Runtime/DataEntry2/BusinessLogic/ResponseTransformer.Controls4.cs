/*
 * Converts a layout control tree into the data-entry contract's "4" controls, recursing into grid
 * children and panel children. Convert4 switches on the control's Kind and creates the matching
 * contract control. It copies the shared properties through a CopyTo overload, chosen by the
 * interface or base type that the new control is cast to. It then sets the properties specific to
 * that kind, converting values through TypesConvert, ActionDataContractConvert and the other
 * Convert4 and Convert2 overloads. After the switch, enabled state, screen reader text and tooltip
 * are applied to the result. A kind without a case throws, so each new layout kind needs its own
 * case here.
 */
using System;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Layout.TextMarkup;
using System.Linq;
using System.Collections.Generic;
using ControlKind = PritaNor.Blaise.Layout.Controls.ControlKind;
using Controls = PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using InputControl = PritaNor.Blaise.Layout.Controls.InputControl;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{

	public static partial class ResponseTransformer
	{
		/// <summary>
		/// Returns a new contract control built from the given layout control, and calls itself for
		/// nested controls. The argument must not be null, because its Kind is read straight away.
		/// Every case either assigns a new control to result or throws, so the caller gets a fully
		/// built control or an exception.
		/// </summary>
		public static BaseControl4 Convert4(Layout.Controls.BaseControl control)
		{
			// Convert layout control to control

			BaseControl4 result = null;

			// The branch is chosen by Kind, not by the runtime type, so Kind must match the layout
			// class each case casts to. With the `as` casts a mismatch gives null instead of a
			// cast error.
			switch (control.Kind)
			{
				case PritaNor.Blaise.Layout.Controls.ControlKind.Grid:
					Controls.Grid4 grid1 = new Controls.Grid4();
					// Casting the new grid to IGridExplicit picks the CopyTo overload that copies
					// grid properties. Each case below uses the same pattern with its own explicit
					// interface.
					CopyTo(control as Layout.Controls.Grid, (Controls.IGridExplicit)grid1);
					var layoutGrid1 = (Layout.Controls.Grid)control;
					var childGridControlList1 = new List<BaseControl4>();
					// Children are converted depth-first in their layout order, so a grid inside a
					// grid is fully built before it is added to its parent's list.
					foreach (var childControl1 in layoutGrid1.Children)
					{
						var cntrl1 = Convert4(childControl1);
						// A null conversion is left out, so the array holds only converted
						// controls and its order follows the layout order of the rest.
						if (cntrl1 != null)
						{
							childGridControlList1.Add(cntrl1);
						}
					}
					// A grid with no layout children gets an empty array here, not null.
					grid1.Children = childGridControlList1.ToArray();
					result = grid1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.Panel:
					Controls.Panel4 panel1 = new Controls.Panel4();
					var layoutPanel1 = control as Layout.Controls.Panel;
					CopyTo(layoutPanel1, (Controls.IPanelExplicit)panel1);
					// The panel's Child stays unset when the layout panel has none, so contract
					// consumers must allow a panel without a child.
					if (layoutPanel1.Child != null)
					{
						panel1.Child = Convert4(layoutPanel1.Child);
					}
					// The corner radius is read from the layout property's TypedValue and turned
					// into the contract type by TypesConvert.
					panel1.CornerRadius = TypesConvert.Convert(layoutPanel1.CornerRadius.TypedValue);
					result = panel1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.Button:
					Controls.Button4 button1 = new Controls.Button4();
					var button = control as Layout.Controls.Button;
					CopyTo(button, (Controls.IButtonExplicit)button1);
					// The click action is converted together with the ID of the button's Root and
					// its RootPrefix, and the image and hyperlink cases pass the same pair.
					button1.OnClick = ActionDataContractConvert.Convert4(button.OnClick, button.Root.ID, button.RootPrefix);
					// Every rich-text conversion in this method passes HorizontalAlignment.Left,
					// including the tooltip conversion after the switch.
					button1.Text = Convert4(button.Text.TypedValue, HorizontalAlignment.Left);
					button1.BorderWidth = TypesConvert.Convert(button.BorderWidth.TypedValue);
					button1.CornerRadius = TypesConvert.Convert(button.CornerRadius.TypedValue);
					result = button1;
					break;

				// The suppress button carries text, border width, border color and corner radius,
				// but unlike Button it gets no OnClick conversion.
				case PritaNor.Blaise.Layout.Controls.ControlKind.SuppressButton:
					Controls.SuppressButton4 suppressButton1 = new Controls.SuppressButton4();
					var suppressButton = control as Layout.Controls.SuppressButton;
					CopyTo(suppressButton, (Controls.ISuppressButtonExplicit)suppressButton1);
					suppressButton1.Text = Convert4(suppressButton.Text.TypedValue, HorizontalAlignment.Left);
					suppressButton1.BorderWidth = TypesConvert.Convert(suppressButton.BorderWidth.TypedValue);
					suppressButton1.BorderColor = TypesConvert.Convert(suppressButton.BorderColor.TypedValue);
					suppressButton1.CornerRadius = TypesConvert.Convert(suppressButton.CornerRadius.TypedValue);
					result = suppressButton1;
					break;

				// Check boxes and radio buttons get only the CopyTo properties plus the common
				// ones set after the switch.
				case PritaNor.Blaise.Layout.Controls.ControlKind.CategoryCheckBox:
					Controls.CategoryCheckBox4 categoryCheckBox1 = new Controls.CategoryCheckBox4();
					CopyTo(control as Layout.Controls.CategoryCheckBox, (Controls.ICategoryCheckBoxExplicit)categoryCheckBox1);
					result = categoryCheckBox1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.CategoryRadioButton:
					Controls.CategoryRadioButton4 categoryRadioButton1 = new Controls.CategoryRadioButton4();
					CopyTo(control as Layout.Controls.CategoryRadioButton, (Controls.ICategoryRadioButtonExplicit)categoryRadioButton1);
					result = categoryRadioButton1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.ClassificationControl:
					Controls.ClassificationControl4 classificationControl1 = new Controls.ClassificationControl4();
					var classificationControl = control as Layout.Controls.ClassificationControl;
					CopyTo(classificationControl, (Controls.IClassificationControlExplicit)classificationControl1);
					// The watermark definition is assigned as is, while its font is converted from
					// the FontDefinition of WatermarkFontName. Every input control with a
					// watermark repeats this pair.
					classificationControl1.Watermark = classificationControl.WatermarkDefinition;
					classificationControl1.WatermarkFont = TypesConvert.Convert(classificationControl.WatermarkFontName.FontDefinition);
					result = classificationControl1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.DateControl:
					Controls.DateControl4 dateControl1 = new Controls.DateControl4();
					var dateControl = control as Layout.Controls.DateControl;
					CopyTo(dateControl, (Controls.IDateControlExplicit)dateControl1);
					dateControl1.Watermark = dateControl.WatermarkDefinition;
					dateControl1.WatermarkFont = TypesConvert.Convert(dateControl.WatermarkFontName.FontDefinition);
					// Date and time controls also convert Appearance, which the other input
					// controls do not set.
					dateControl1.Appearance = TypesConvert.Convert(dateControl.Appearance.TypedValue);
					result = dateControl1;
					break;
				case PritaNor.Blaise.Layout.Controls.ControlKind.DropDownList:
					Controls.DropDownList4 dropDownList1 = new Controls.DropDownList4();
					var dropDownList = control as Layout.Controls.DropDownList;
					CopyTo(dropDownList, (Controls.IDropDownListExplicit)dropDownList1);
					dropDownList1.Watermark = dropDownList.WatermarkDefinition;
					dropDownList1.WatermarkFont = TypesConvert.Convert(dropDownList.WatermarkFontName.FontDefinition);
					// The Convert4 overload for item collections returns a sequence, and ToArray
					// stores it as a fixed array on the contract control.
					dropDownList1.RichTextItems = Convert4(dropDownList.RichTextItems).ToArray();
					result = dropDownList1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.LookupControl:
					Controls.LookupControl4 lookupControl1 = new Controls.LookupControl4();
					var lookupControl = control as Layout.Controls.LookupControl;
					CopyTo(lookupControl, (Controls.ILookupControlExplicit)lookupControl1);
					lookupControl1.Watermark = lookupControl.WatermarkDefinition;
					lookupControl1.WatermarkFont = TypesConvert.Convert(lookupControl.WatermarkFontName.FontDefinition);
					result = lookupControl1;;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.NumberTextBox:
					Controls.NumberTextBox4 numberTextBox1 = new Controls.NumberTextBox4();
					var numberTextBox = control as Layout.Controls.NumberTextBox;
					CopyTo(numberTextBox, (Controls.INumberTextBoxExplicit)numberTextBox1);
					numberTextBox1.Watermark = numberTextBox.WatermarkDefinition;
					numberTextBox1.WatermarkFont = TypesConvert.Convert(numberTextBox.WatermarkFontName.FontDefinition);
					result = numberTextBox1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.StringTextBox:
					Controls.StringTextBox4 stringTextBox1 = new Controls.StringTextBox4();
					var stringTextBox = control as Layout.Controls.StringTextBox;
					CopyTo(stringTextBox, (Controls.IStringTextBoxExplicit)stringTextBox1);
					stringTextBox1.Watermark = stringTextBox.WatermarkDefinition;
					stringTextBox1.WatermarkFont = TypesConvert.Convert(stringTextBox.WatermarkFontName.FontDefinition);
					// The password character is copied straight from TypedValue without
					// conversion.
					stringTextBox1.PasswordChar = stringTextBox.PasswordChar.TypedValue;
					result = stringTextBox1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.TimeControl:
					Controls.TimeControl4 timeControl1 = new Controls.TimeControl4();
					var timeControl = control as Layout.Controls.TimeControl;
					CopyTo(timeControl, (Controls.ITimeControlExplicit)timeControl1);
					timeControl1.Watermark = timeControl.WatermarkDefinition;
					timeControl1.WatermarkFont = TypesConvert.Convert(timeControl.WatermarkFontName.FontDefinition);
					timeControl1.Appearance = TypesConvert.Convert(timeControl.Appearance.TypedValue);
					result = timeControl1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.SpecialAnswerButton:
					Controls.SpecialAnswerButton4 specialAnswerButton1 = new Controls.SpecialAnswerButton4();
					var specialAnswerButton = control as Layout.Controls.SpecialAnswerButton;
					CopyTo(specialAnswerButton, (Controls.ISpecialAnswerButtonExplicit)specialAnswerButton1);
					specialAnswerButton1.Text = Convert4(specialAnswerButton.Text.TypedValue, HorizontalAlignment.Left);
					specialAnswerButton1.BorderWidth = TypesConvert.Convert(specialAnswerButton.BorderWidth.TypedValue);
					specialAnswerButton1.CornerRadius = TypesConvert.Convert(specialAnswerButton.CornerRadius.TypedValue);
					result = specialAnswerButton1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.SpecialAnswerCheckBox:
					Controls.SpecialAnswerCheckBox4 specialAnswerCheckBox1 = new Controls.SpecialAnswerCheckBox4();
					CopyTo(control as Layout.Controls.SpecialAnswerCheckBox, (Controls.ISpecialAnswerCheckBoxExplicit)specialAnswerCheckBox1);
					result = specialAnswerCheckBox1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.SpecialAnswerRadioButton:
					Controls.SpecialAnswerRadioButton4 specialAnswerRadioButton1 = new Controls.SpecialAnswerRadioButton4();
					CopyTo(control as Layout.Controls.SpecialAnswerRadioButton, (Controls.ISpecialAnswerRadioButtonExplicit)specialAnswerRadioButton1);
					result = specialAnswerRadioButton1;
					break;

				// The ResponseRadioButton kind maps to ResponseControl4, a contract type whose
				// name differs from the layout kind.
				case PritaNor.Blaise.Layout.Controls.ControlKind.ResponseRadioButton:
					Controls.ResponseControl4 responseControl1 = new Controls.ResponseControl4();
					CopyTo(control as Layout.Controls.ResponseRadioButton, (Controls.IResponseControlExplicit)responseControl1);
					result = responseControl1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.ErrorText:
					Controls.ErrorTextControl4 errorTextControl1 = new Controls.ErrorTextControl4();
					var errorText = control as Layout.Controls.ErrorText;
					CopyTo(errorText, (Controls.IErrorTextControlExplicit)errorTextControl1);
					errorTextControl1.Text = Convert4(errorText.Text.TypedValue, HorizontalAlignment.Left);
					result = errorTextControl1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.CategoryButton:
					Controls.CategoryButton4 categoryButton1 = new Controls.CategoryButton4();
					var categoryButton = control as Layout.Controls.CategoryButton;
					CopyTo(categoryButton, (Controls.ICategoryButtonExplicit)categoryButton1);
					categoryButton1.Text = Convert4(categoryButton.Text.TypedValue, HorizontalAlignment.Left);
					categoryButton1.BorderWidth = TypesConvert.Convert(categoryButton.BorderWidth.TypedValue);
					categoryButton1.CornerRadius = TypesConvert.Convert(categoryButton.CornerRadius.TypedValue);
					result = categoryButton1;
					break;

				// These eight kinds share one contract type, TextControl4. The `as` cast to Layout
				// TextControl requires each of their layout classes to be a TextControl.
				case PritaNor.Blaise.Layout.Controls.ControlKind.CategoryText:
				case PritaNor.Blaise.Layout.Controls.ControlKind.DatamodelText:
				case PritaNor.Blaise.Layout.Controls.ControlKind.FieldText:
				case PritaNor.Blaise.Layout.Controls.ControlKind.Label:
				case PritaNor.Blaise.Layout.Controls.ControlKind.GroupText:
				case PritaNor.Blaise.Layout.Controls.ControlKind.PageIndex:
				case PritaNor.Blaise.Layout.Controls.ControlKind.SpecialAnswerText:
				case PritaNor.Blaise.Layout.Controls.ControlKind.SystemErrorText:
					Controls.TextControl4 textControl1 = new Controls.TextControl4();
					var textControl = control as Layout.Controls.TextControl;
					CopyTo(textControl, (Controls.ITextControlExplicit)textControl1);
					// Only the text is set beyond the shared properties, and its alignment is
					// fixed to Left by the conversion call.
					textControl1.Text = Convert4(textControl.Text.TypedValue, HorizontalAlignment.Left);
					result = textControl1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.ImageControl:
					Controls.ImageControl4 imageControl1 = new Controls.ImageControl4();
					var imageControl = control as Layout.Controls.ImageControl;
					CopyTo(imageControl, (Controls.IImageControlExplicit)imageControl1);
					// Source, URI and opacity are copied straight from TypedValue, and only
					// Stretch goes through TypesConvert.
					imageControl1.Source = imageControl.Source.TypedValue;
					imageControl1.URI = imageControl.URI.TypedValue;
					imageControl1.Opacity = imageControl.Opacity.TypedValue;
					imageControl1.Stretch = TypesConvert.Convert(imageControl.Stretch.TypedValue);
					imageControl1.OnClick = ActionDataContractConvert.Convert4(imageControl.OnClick, imageControl.Root.ID, imageControl.RootPrefix);
					result = imageControl1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.Hyperlink:
					Controls.HyperLink4 hyperLink1 = new Controls.HyperLink4();
					var hyperLink = control as Layout.Controls.Hyperlink;
					CopyTo(hyperLink, (Controls.IHyperLinkExplicit)hyperLink1);
					hyperLink1.OnClick = ActionDataContractConvert.Convert4(hyperLink.OnClick, hyperLink.Root.ID, hyperLink.RootPrefix);
					hyperLink1.Text = Convert4(hyperLink.Text.TypedValue, HorizontalAlignment.Left);
					// The hyperlink sets its own horizontal and vertical text alignment in
					// addition to the Left alignment passed when converting its text.
					hyperLink1.HorizontalTextAlignment = TypesConvert.Convert(hyperLink.HorizontalTextAlignment.TypedValue);
					hyperLink1.VerticalTextAlignment = TypesConvert.Convert(hyperLink.VerticalTextAlignment.TypedValue);
					result = hyperLink1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.LanguageSelector:
					Controls.LanguageSelector4 languageSelector1 = new Controls.LanguageSelector4();
					CopyTo(control as Layout.Controls.LanguageSelector, (Controls.ILanguageSelectorExplicit)languageSelector1);
					result = languageSelector1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.ParallelTabs:
					Controls.ParallelTabs4 parallelTabs1 = new Controls.ParallelTabs4();
					var parallelTabs = control as Layout.Controls.ParallelTabs;
					CopyTo(parallelTabs, (Controls.IParallelTabsExplicit)parallelTabs1);
					// Rich text, screen reader text and tooltip items are converted as three
					// separate arrays, and the index control case does the same.
					parallelTabs1.RichTextItems = Convert4(parallelTabs.RichTextItems).ToArray();
					parallelTabs1.ScreenReaderTextItems = Convert4(parallelTabs.ScreenReaderTextItems).ToArray();
					parallelTabs1.ToolTipItems = Convert4(parallelTabs.ToolTipItems).ToArray();
					result = parallelTabs1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.Ellipse:
					Controls.Ellipse4 ellipse1 = new Controls.Ellipse4();
					CopyTo(control as Layout.Controls.Ellipse, (Controls.IEllipseExplicit)ellipse1);
					result = ellipse1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.Line:
					Controls.Line4 line1 = new Controls.Line4();
					CopyTo(control as Layout.Controls.Line, (Controls.ILineExplicit)line1);
					result = line1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.Rectangle:
					Controls.Rectangle4 rectangle1 = new Controls.Rectangle4();
					var rectangle = control as Layout.Controls.Rectangle;
					CopyTo(rectangle, (Controls.IRectangleExplicit)rectangle1);
					rectangle1.CornerRadius = TypesConvert.Convert(rectangle.CornerRadius.TypedValue);
					result = rectangle1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.EnumerationTextBox:
					Controls.EnumerationTextBox4 enumerationTextBox1 = new Controls.EnumerationTextBox4();
					var enumerationTextBox = control as Layout.Controls.EnumerationTextBox;
					// The cast to InputControl makes CopyTo use the shared input-control overload,
					// paired with IInputControlExplicit. The watermark is then set separately, as
					// in the set and lookup text box cases.
					CopyTo((InputControl)enumerationTextBox, (Controls.IInputControlExplicit)enumerationTextBox1);
					enumerationTextBox1.Watermark = enumerationTextBox.WatermarkDefinition;
					enumerationTextBox1.WatermarkFont = TypesConvert.Convert(enumerationTextBox.WatermarkFontName.FontDefinition);
					result = enumerationTextBox1;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.SetTextBox:
					Controls.SetTextBox4 setTextBox = new Controls.SetTextBox4();
					var setTextBoxBL = control as Layout.Controls.SetTextBox;
					CopyTo((InputControl)setTextBoxBL, (Controls.IInputControlExplicit)setTextBox);
					setTextBox.Watermark = setTextBoxBL.WatermarkDefinition;
					setTextBox.WatermarkFont = TypesConvert.Convert(setTextBoxBL.WatermarkFontName.FontDefinition);
					result = setTextBox;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.LookupTextBox:
					Controls.LookupTextBox4 lookupTextBox = new Controls.LookupTextBox4();
					var lookupTextBoxBL = control as Layout.Controls.LookupTextBox;
					CopyTo((InputControl)lookupTextBoxBL, (Controls.IInputControlExplicit)lookupTextBox);
					lookupTextBox.Watermark = lookupTextBoxBL.WatermarkDefinition;
					lookupTextBox.WatermarkFont = TypesConvert.Convert(lookupTextBoxBL.WatermarkFontName.FontDefinition);
					// MaximumResultCount.TypedValue must hold a value, because .Value on an empty
					// nullable throws InvalidOperationException.
					lookupTextBox.MaximumResultCount = lookupTextBoxBL.MaximumResultCount.TypedValue.Value;
					// ShowHeaders is copied straight from its TypedValue.
					lookupTextBox.ShowHeaders = lookupTextBoxBL.ShowHeaders.TypedValue;
					result = lookupTextBox;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.NumberSlider:
					Controls.NumberSlider4 numberSlider = new Controls.NumberSlider4();
					// Only the shared input-control properties are copied for the slider input.
					CopyTo(control as InputControl, (Controls.IInputControlExplicit)numberSlider);
					result = numberSlider;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.IndexControl:
					Controls.IndexControl4 indexControl = new Controls.IndexControl4();
					var indexControlBL = control as Layout.Controls.IndexControl;
					// The index control uses its own explicit interface, unlike the text boxes
					// that fall back to the input-control overload.
					CopyTo(indexControlBL, (Controls.IIndexControlExplicit)indexControl);
					indexControl.RichTextItems = Convert4(indexControlBL.RichTextItems).ToArray();
					indexControl.ScreenReaderTextItems = Convert4(indexControlBL.ScreenReaderTextItems).ToArray();
					indexControl.ToolTipItems = Convert4(indexControlBL.ToolTipItems).ToArray();
					result = indexControl;
					break;

					
				case PritaNor.Blaise.Layout.Controls.ControlKind.LanguageButton:
					Controls.LanguageButton4 languageButton4 = new Controls.LanguageButton4();
					var languageButton = control as Layout.Controls.LanguageButton;
					// Language, parallel and index item buttons are copied through the
					// BindableButton4 base type, so they share one CopyTo overload.
					CopyTo(languageButton, (Controls.BindableButton4)languageButton4);
					// Convert2 builds the reference, and the `as` cast leaves Reference null,
					// without throwing, when the result is not a LanguageReference2. The parallel
					// and index item cases do the same with their own reference types.
					languageButton4.Reference = Convert2(languageButton.Reference) as LanguageReference2;
					result = languageButton4;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.ParallelButton:
					Controls.ParallelButton4 parallelButton4 = new Controls.ParallelButton4();
					var parallelButton = control as Layout.Controls.ParallelButton;
					CopyTo(parallelButton, (Controls.BindableButton4)parallelButton4);
					parallelButton4.Reference = Convert2(parallelButton.Reference) as ParallelReference2;
					result = parallelButton4;
					break;

				case PritaNor.Blaise.Layout.Controls.ControlKind.IndexItemButton:
					Controls.IndexItemButton4 indexItemButton = new Controls.IndexItemButton4();
					var indexItemButtonBL = control as Layout.Controls.IndexItemButton;
					CopyTo(indexItemButtonBL, (Controls.BindableButton4)indexItemButton);
					indexItemButton.Reference = Convert2(indexItemButtonBL.Reference) as SectionReference2;
					result = indexItemButton;
					break;

				// The exception message includes the unhandled Kind, so any kind missing from the
				// switch stops the conversion at that control.
				default:
					throw new ArgumentException(string.Format("ResponseTransformer.Convert: Unexpected control of kind {0} in page", control.Kind));
			}

			// These properties are set after the kind-specific step, so they apply the same way to
			// every control kind, including nested ones converted by recursion.
			if(result != null)
			{
				// Enabled comes from TypedValue, and the screen reader text definition is assigned
				// without conversion.
				result.Enabled = control.Enabled.TypedValue;
				result.ScreenReaderText = control.ScreenReaderTextDefinition;
				// The tooltip is converted only when a definition exists, and otherwise it keeps
				// the contract control's default.
				if (control.ToolTipDefinition != null)
				{
					result.ToolTip = Convert4(control.ToolTipDefinition, HorizontalAlignment.Left);
				}
			}
			// Nested grid and panel children were already converted inside the switch, so the
			// returned control carries its whole subtree.
			return result;
		}
	}
}
