/*
 * Turns a layout control tree into the matching 2015.1.1 data-entry contract objects by
 * dispatching on each control's Kind and building one contract object per kind. Shared properties
 * come from the CopyTo overloads and CopyFont. Kind-specific values pass through TypesConvert,
 * ActionDataContractConvert and the sibling Convert201511, Convert4 and Convert2 overloads of this
 * partial class. Grids and panels call this same method for their children, so one call on a root
 * converts the whole tree beneath it. A common tail then sets enabled state, screen reader text,
 * tooltip, custom properties and template and placeholder names on every result, and an unlisted
 * kind throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using BaseControl = PritaNor.Blaise.Layout.Controls.BaseControl;
using Button = PritaNor.Blaise.Layout.Controls.Button;
using CategoryButton = PritaNor.Blaise.Layout.Controls.CategoryButton;
using CategoryCheckBox = PritaNor.Blaise.Layout.Controls.CategoryCheckBox;
using CategoryRadioButton = PritaNor.Blaise.Layout.Controls.CategoryRadioButton;
using ClassificationControl = PritaNor.Blaise.Layout.Controls.ClassificationControl;
using ControlKind = PritaNor.Blaise.Layout.Controls.ControlKind;
using DateControl = PritaNor.Blaise.Layout.Controls.DateControl;
using DropDownList = PritaNor.Blaise.Layout.Controls.DropDownList;
using Ellipse = PritaNor.Blaise.Layout.Controls.Ellipse;
using EnumerationTextBox = PritaNor.Blaise.Layout.Controls.EnumerationTextBox;
using Grid = PritaNor.Blaise.Layout.Controls.Grid;
using GroupErrorText = PritaNor.Blaise.Layout.Controls.GroupErrorText;
using GroupSuppressButton = PritaNor.Blaise.Layout.Controls.GroupSuppressButton;
using ImageControl = PritaNor.Blaise.Layout.Controls.ImageControl;
using IndexControl = PritaNor.Blaise.Layout.Controls.IndexControl;
using LanguageSelector = PritaNor.Blaise.Layout.Controls.LanguageSelector;
using Line = PritaNor.Blaise.Layout.Controls.Line;
using LookupControl = PritaNor.Blaise.Layout.Controls.LookupControl;
using LookupTextBox = PritaNor.Blaise.Layout.Controls.LookupTextBox;
using NumberSlider = PritaNor.Blaise.Layout.Controls.NumberSlider;
using NumberTextBox = PritaNor.Blaise.Layout.Controls.NumberTextBox;
using PageErrorText = PritaNor.Blaise.Layout.Controls.PageErrorText;
using PageSuppressButton = PritaNor.Blaise.Layout.Controls.PageSuppressButton;
using Panel = PritaNor.Blaise.Layout.Controls.Panel;
using ParallelTabs = PritaNor.Blaise.Layout.Controls.ParallelTabs;
using Rectangle = PritaNor.Blaise.Layout.Controls.Rectangle;
using SetTextBox = PritaNor.Blaise.Layout.Controls.SetTextBox;
using SpecialAnswerButton = PritaNor.Blaise.Layout.Controls.SpecialAnswerButton;
using SpecialAnswerCheckBox = PritaNor.Blaise.Layout.Controls.SpecialAnswerCheckBox;
using SpecialAnswerRadioButton = PritaNor.Blaise.Layout.Controls.SpecialAnswerRadioButton;
using StringTextBox = PritaNor.Blaise.Layout.Controls.StringTextBox;
using SuppressButton = PritaNor.Blaise.Layout.Controls.SuppressButton;
using TextControl = PritaNor.Blaise.Layout.Controls.TextControl;
using TimeControl = PritaNor.Blaise.Layout.Controls.TimeControl;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public static partial class ResponseTransformer
    {
        /// <summary>
        /// Convert the layout 2015.1.1 control to the stetcher 2015.1.1 element.  
        /// The method of conversion simply requires the properties to be copied.
        /// </summary>
        public static BaseControl201511 Convert201511(BaseControl control)
        {
            // Starts null, but each case below assigns a newly created contract object and the
            // default case throws, so every path that finishes the switch has a value here.
            BaseControl201511 stetcherControl = null;
            // Dispatch is by the Kind value, not by runtime type. Each case then casts to the
            // layout class it expects, so a control whose Kind disagrees with its actual class
            // fails with InvalidCastException at that cast.
            switch (control.Kind)
            {
                //Display Controls
                //Grid
                case ControlKind.Grid:
                    // The grid's own properties are copied first. Its children are converted
                    // afterwards into a separate list and attached as an array only once all of
                    // them are done.
                    var stetcherGridControl = new Grid201511();
                    // The cast decides which CopyTo overload runs, so it must match the layout
                    // class for this kind; every case below follows the same rule.
                    CopyTo((Grid) control, stetcherGridControl);
                    var gridCon = (Grid) control;
                    var children = new List<BaseControl201511>();
                    // Each child goes back through this method, so nested grids and panels are
                    // converted depth-first. The output keeps the grid's enumeration order, e.g.
                    // children A, B, C become Children [A', B', C'].
                    foreach (var child in gridCon.Children)
                    {
                        var stetcherChild = Convert201511(child);
                        // Only non-null results are added, so the output array can be shorter than
                        // the layout's child collection if a child's conversion yields null.
                        if (stetcherChild != null)
                        {
                            children.Add(stetcherChild);
                        }
                    }
                    // The contract holds an array, so the working list is copied with ToArray once
                    // the loop is complete.
                    stetcherGridControl.Children = children.ToArray();
                    stetcherControl = stetcherGridControl;
                    break;
                //Panel
                case ControlKind.Panel:
                    var stetcherPanelControl = new Panel201511();
                    var panelControl = (Panel) control;
                    CopyTo(panelControl, stetcherPanelControl);
                    // A panel holds at most one child. The check avoids recursing with null, which
                    // would fail when the switch reads control.Kind, and leaves the contract's
                    // Child as the constructor set it.
                    if (panelControl.Child != null)
                    {
                        stetcherPanelControl.Child = Convert201511(panelControl.Child);
                    }
                    // CornerRadius is read from the layout value's TypedValue and converted by
                    // TypesConvert into the contract's own type. The same read-then-convert
                    // pattern recurs below for border, appearance, stretch, alignment and slider
                    // settings.
                    stetcherPanelControl.CornerRadius = TypesConvert.Convert(panelControl.CornerRadius.TypedValue);
                    stetcherControl = stetcherPanelControl;
                    break;
                //Button
                case ControlKind.Button:
                    var stetcherButtonControl = new Button201511();
                    var buttonControl = (Button) control;
                    CopyTo(buttonControl, stetcherButtonControl);
                    // The click action is converted together with the ID of the control's Root and
                    // its RootPrefix, so the converted action carries that root context. Image and
                    // hyperlink controls pass the same pair for their OnClick.
                    stetcherButtonControl.OnClick = ActionDataContractConvert.Convert201511(buttonControl.OnClick, buttonControl.Root.ID, buttonControl.RootPrefix);
                    // Text goes through the Convert201511 overload that takes the typed text
                    // value, not through this control overload; the compiler picks the overload by
                    // argument type.
                    stetcherButtonControl.Text = Convert201511(buttonControl.Text.TypedValue);
                    stetcherButtonControl.BorderWidth = TypesConvert.Convert(buttonControl.BorderWidth.TypedValue);
                    stetcherButtonControl.CornerRadius = TypesConvert.Convert(buttonControl.CornerRadius.TypedValue);
                    // CopyFont is called in this case and in SuppressButton. The other button-like
                    // kinds in this switch (special answer, category, group suppress and page
                    // suppress buttons) set text and border values without it.
                    CopyFont(buttonControl, stetcherButtonControl);
                    stetcherControl = stetcherButtonControl;
                    break;
                //Text Based Controls
                //SupressButton
                case ControlKind.SuppressButton:
                    // Suppress buttons take the same text, border width and corner radius as a
                    // plain button, plus a BorderColor. They have no OnClick conversion.
                    var stetcherSuppressButtonControl = new SuppressButton201511();
                    var suppressButtonControl = (SuppressButton)control;
                    CopyTo(suppressButtonControl, stetcherSuppressButtonControl);
                    stetcherSuppressButtonControl.Text = Convert201511(suppressButtonControl.Text.TypedValue);
                    stetcherSuppressButtonControl.BorderWidth = TypesConvert.Convert(suppressButtonControl.BorderWidth.TypedValue);
                    stetcherSuppressButtonControl.BorderColor = TypesConvert.Convert(suppressButtonControl.BorderColor.TypedValue);
                    stetcherSuppressButtonControl.CornerRadius = TypesConvert.Convert(suppressButtonControl.CornerRadius.TypedValue);
                    CopyFont(suppressButtonControl, stetcherSuppressButtonControl);
                    stetcherControl = stetcherSuppressButtonControl;
                    break;
                //CategoryCheckBox
                case ControlKind.CategoryCheckBox:
                    // Category check boxes and radio buttons, like the special answer check boxes
                    // and radio buttons further down, need nothing beyond what CopyTo moves
                    // across.
                    var stetcherCategoryCheckBoxControl = new CategoryCheckBox201511();
                    CopyTo((CategoryCheckBox)control, stetcherCategoryCheckBoxControl);
                    stetcherControl = stetcherCategoryCheckBoxControl;
                    break;
                //CategoryRadioButton
                case ControlKind.CategoryRadioButton:
                    var stetcherCategoryRadioButtonControl = new CategoryRadioButton201511();
                    CopyTo((CategoryRadioButton)control, stetcherCategoryRadioButtonControl);
                    stetcherControl = stetcherCategoryRadioButtonControl;
                    break;
                //ClassificationControl
                case ControlKind.ClassificationControl:
                    var stetcherClassificationControlControl = new ClassificationControl201511();
                    var classificationControlControl = (ClassificationControl) control;
                    CopyTo(classificationControlControl, stetcherClassificationControlControl);
                    // Watermark text is assigned straight from WatermarkDefinition, while the
                    // watermark font is taken from WatermarkFontName.FontDefinition and converted.
                    // Every input control below that has a watermark follows this same pair of
                    // steps.
                    stetcherClassificationControlControl.Watermark = classificationControlControl.WatermarkDefinition;
                    stetcherClassificationControlControl.WatermarkFont = TypesConvert.Convert(classificationControlControl.WatermarkFontName.FontDefinition);
                    stetcherControl = stetcherClassificationControlControl;
                    break;
                //DateControl
                case ControlKind.DateControl:
                    var stetcherDateControlControl = new DateControl201511();
                    var dateControlControl = (DateControl) control;
                    CopyTo(dateControlControl, stetcherDateControlControl);
                    stetcherDateControlControl.Watermark = dateControlControl.WatermarkDefinition;
                    stetcherDateControlControl.WatermarkFont = TypesConvert.Convert(dateControlControl.WatermarkFontName.FontDefinition);
                    // Date and time controls also carry an Appearance, converted from its typed
                    // value.
                    stetcherDateControlControl.Appearance = TypesConvert.Convert(dateControlControl.Appearance.TypedValue);
                    stetcherControl = stetcherDateControlControl;
                    break;
                //DropDownList
                case ControlKind.DropDownList:
                    // Drop-down lists add their rich text items to the usual watermark pair.
                    var stetcherDropDownListControl = new DropDownList201511();
                    var dropDownListControl = (DropDownList) control;
                    CopyTo(dropDownListControl, stetcherDropDownListControl);
                    stetcherDropDownListControl.Watermark = dropDownListControl.WatermarkDefinition;
                    stetcherDropDownListControl.WatermarkFont = TypesConvert.Convert(dropDownListControl.WatermarkFontName.FontDefinition);
                    // The items pass through the collection overload of Convert201511 and are
                    // materialised with ToArray, because the contract property is an array.
                    stetcherDropDownListControl.RichTextItems = Convert201511(dropDownListControl.RichTextItems).ToArray();
                    stetcherControl = stetcherDropDownListControl;
                    break;
                //LookupControl
                case ControlKind.LookupControl:
                    var stetcherLookupControlControl = new LookupControl201511();
                    var lookupControlControl = (LookupControl) control;
                    CopyTo(lookupControlControl, stetcherLookupControlControl);
                    stetcherLookupControlControl.Watermark = lookupControlControl.WatermarkDefinition;
                    stetcherLookupControlControl.WatermarkFont = TypesConvert.Convert(lookupControlControl.WatermarkFontName.FontDefinition);
                    stetcherControl = stetcherLookupControlControl;
                    break;
                //NumberTextBox
                case ControlKind.NumberTextBox:
                    // Number and string text boxes need only the watermark pair, except for the
                    // password character added for strings.
                    var stetcherNumberTextBoxControl = new NumberTextBox201511();
                    var numberTextBoxControl = (NumberTextBox) control;
                    CopyTo(numberTextBoxControl, stetcherNumberTextBoxControl);
                    stetcherNumberTextBoxControl.Watermark = numberTextBoxControl.WatermarkDefinition;
                    stetcherNumberTextBoxControl.WatermarkFont = TypesConvert.Convert(numberTextBoxControl.WatermarkFontName.FontDefinition);
                    stetcherControl = stetcherNumberTextBoxControl;
                    break;
                //StringTextBox
                case ControlKind.StringTextBox:
                    var stetcherStringTextBoxControl = new StringTextBox201511();
                    var stringTextBoxControl = (StringTextBox) control;
                    CopyTo(stringTextBoxControl, stetcherStringTextBoxControl);
                    stetcherStringTextBoxControl.Watermark = stringTextBoxControl.WatermarkDefinition;
                    stetcherStringTextBoxControl.WatermarkFont = TypesConvert.Convert(stringTextBoxControl.WatermarkFontName.FontDefinition);
                    // The password character is copied as its raw typed value, with no conversion.
                    stetcherStringTextBoxControl.PasswordChar = stringTextBoxControl.PasswordChar.TypedValue;
                    stetcherControl = stetcherStringTextBoxControl;
                    break;
                //TimeControl
                case ControlKind.TimeControl:
                    var stetcherTimeControlControl = new TimeControl201511();
                    var timeControlControl = (TimeControl) control;
                    CopyTo(timeControlControl, stetcherTimeControlControl);
                    stetcherTimeControlControl.Watermark = timeControlControl.WatermarkDefinition;
                    stetcherTimeControlControl.WatermarkFont = TypesConvert.Convert(timeControlControl.WatermarkFontName.FontDefinition);
                    stetcherTimeControlControl.Appearance = TypesConvert.Convert(timeControlControl.Appearance.TypedValue);
                    stetcherControl = stetcherTimeControlControl;
                    break;
                //SpecialAnswerButton
                case ControlKind.SpecialAnswerButton:
                    // Special answer buttons copy text, border width and corner radius. Unlike the
                    // suppress buttons, they copy no border color and no font.
                    var stetcherSpecialAnswerButtonControl = new SpecialAnswerButton201511();
                    var specialAnswerButtonControl = (SpecialAnswerButton) control;
                    CopyTo(specialAnswerButtonControl, stetcherSpecialAnswerButtonControl);
                    stetcherSpecialAnswerButtonControl.Text = Convert201511(specialAnswerButtonControl.Text.TypedValue);
                    stetcherSpecialAnswerButtonControl.BorderWidth =
                        TypesConvert.Convert(specialAnswerButtonControl.BorderWidth.TypedValue);
                    stetcherSpecialAnswerButtonControl.CornerRadius = TypesConvert.Convert(specialAnswerButtonControl.CornerRadius.TypedValue);
                    stetcherControl = stetcherSpecialAnswerButtonControl;
                    break;
                //SpecialAnswerCheckBox
                case ControlKind.SpecialAnswerCheckBox:
                    var stetcherSpecialAnswerCheckBoxControl = new SpecialAnswerCheckBox201511();
                    CopyTo((SpecialAnswerCheckBox)control, stetcherSpecialAnswerCheckBoxControl);
                    stetcherControl = stetcherSpecialAnswerCheckBoxControl;
                    break;
                //SpecialAnswerRadioButton
                case ControlKind.SpecialAnswerRadioButton:
                    var stetcherSpecialAnswerRadioButtonControl = new SpecialAnswerRadioButton201511();
                    CopyTo((SpecialAnswerRadioButton)control, stetcherSpecialAnswerRadioButtonControl);
                    stetcherControl = stetcherSpecialAnswerRadioButtonControl;
                    break;
                //ResponseRadioButton
                case ControlKind.ResponseRadioButton:
                    // A ResponseRadioButton becomes a ResponseControl201511, so here the contract
                    // type name does not follow the layout class name.
                    var stetcherResponseControlControl = new ResponseControl201511();
                    CopyTo((ResponseRadioButton) control, stetcherResponseControlControl);
                    stetcherControl = stetcherResponseControlControl;
                    break;
                //Label Controls
                //ErrorText
                case ControlKind.ErrorText:
                    // ErrorText maps to ErrorTextControl201511, and only its Text is added beyond
                    // CopyTo. GroupErrorText and PageErrorText below get their own contract types
                    // with the same treatment.
                    var stetcherErrorTextControlControl = new ErrorTextControl201511();
                    var errorTextControlControl = (ErrorText) control;
                    CopyTo(errorTextControlControl, stetcherErrorTextControlControl);
                    stetcherErrorTextControlControl.Text = Convert201511(errorTextControlControl.Text.TypedValue);
                    stetcherControl = stetcherErrorTextControlControl;
                    break;
                //Text Controls
                //CategoryButton
                case ControlKind.CategoryButton:
                    // Category buttons copy text, border width and corner radius, the same set as
                    // special answer buttons.
                    var stetcherCategoryButtonControl = new CategoryButton201511();
                    var categoryButtonControl = (CategoryButton) control;
                    CopyTo(categoryButtonControl, stetcherCategoryButtonControl);
                    stetcherCategoryButtonControl.Text = Convert201511(categoryButtonControl.Text.TypedValue);
                    stetcherCategoryButtonControl.BorderWidth =
                        TypesConvert.Convert(categoryButtonControl.BorderWidth.TypedValue);
                    stetcherCategoryButtonControl.CornerRadius = TypesConvert.Convert(categoryButtonControl.CornerRadius.TypedValue);
                    stetcherControl = stetcherCategoryButtonControl;
                    break;
                // These eight kinds share one contract type, TextControl201511. Each must be
                // backed by a TextControl subclass, because the cast below is to TextControl and
                // any other class throws there.
                case ControlKind.CategoryText:
                case ControlKind.DatamodelText:
                case ControlKind.FieldText:
                case ControlKind.GroupText:
                case ControlKind.Label:
                case ControlKind.PageIndex:
                case ControlKind.SpecialAnswerText:
                case ControlKind.SystemErrorText:
                    var stetcherText = new TextControl201511();
                    var textControl = (TextControl) control;
                    CopyTo(textControl, stetcherText);
                    // Only the text is added beyond CopyTo, converted through the typed-text
                    // overload just as for buttons.
                    stetcherText.Text = Convert201511(textControl.Text.TypedValue);
                    stetcherControl = stetcherText;
                    break;
                //Other Controls
                //ImageControl
                case ControlKind.ImageControl:
                    var stetcherImageControlControl = new ImageControl201511();
                    var imageControlControl = (ImageControl) control;
                    CopyTo(imageControlControl, stetcherImageControlControl);
                    // Source, URI and Opacity are copied as raw typed values, whereas Stretch
                    // needs TypesConvert.
                    stetcherImageControlControl.Source = imageControlControl.Source.TypedValue;
                    stetcherImageControlControl.URI = imageControlControl.URI.TypedValue;
                    stetcherImageControlControl.Opacity = imageControlControl.Opacity.TypedValue;
                    stetcherImageControlControl.Stretch = TypesConvert.Convert(imageControlControl.Stretch.TypedValue);
                    stetcherImageControlControl.OnClick =
                        ActionDataContractConvert.Convert201511(imageControlControl.OnClick, imageControlControl.Root.ID,
                                                                imageControlControl.RootPrefix);
                    // PixelWidth and PixelHeight are read as plain properties of the layout image
                    // rather than through TypedValue.
                    stetcherImageControlControl.PixelWidth = imageControlControl.PixelWidth;
                    stetcherImageControlControl.PixelHeight = imageControlControl.PixelHeight;
                    stetcherControl = stetcherImageControlControl;
                    break;
                //Hyperlink
                case ControlKind.Hyperlink:
                    var stetcherHyperLinkControl = new HyperLink201511();
                    var hyperLinkControl = (Hyperlink) control;
                    CopyTo(hyperLinkControl, stetcherHyperLinkControl);
                    // Hyperlinks take the same root-aware action conversion as buttons and images.
                    stetcherHyperLinkControl.OnClick = ActionDataContractConvert.Convert201511(hyperLinkControl.OnClick, hyperLinkControl.Root.ID,
                                                                                              hyperLinkControl.RootPrefix);
                    stetcherHyperLinkControl.Text = Convert201511(hyperLinkControl.Text.TypedValue);
                    // Hyperlinks carry their own horizontal and vertical text alignment, each
                    // converted from its typed value.
                    stetcherHyperLinkControl.HorizontalTextAlignment =
                        TypesConvert.Convert(hyperLinkControl.HorizontalTextAlignment.TypedValue);
                    stetcherHyperLinkControl.VerticalTextAlignment =
                        TypesConvert.Convert(hyperLinkControl.VerticalTextAlignment.TypedValue);
                    stetcherControl = stetcherHyperLinkControl;
                    break;
                //LanguageSelector
                case ControlKind.LanguageSelector:
                    var stetcherLanguageSelectorControl = new LanguageSelector201511();
                    // The language selector needs nothing beyond CopyTo.
                    CopyTo(( LanguageSelector ) control, stetcherLanguageSelectorControl);
                    stetcherControl = stetcherLanguageSelectorControl;
                    break;
                //ParallelTabs
                case ControlKind.ParallelTabs:
                    var stetcherParallelTabsControl = new ParallelTabs201511();
                    var parallelTabsControl = (ParallelTabs) control;
                    CopyTo(parallelTabsControl, stetcherParallelTabsControl);
                    // Rich text and tooltip items use the Convert201511 collection overload, but
                    // screen reader items go through Convert4, a different overload. IndexControl
                    // below converts the same three lists in the same way.
                    stetcherParallelTabsControl.RichTextItems =
                        Convert201511(parallelTabsControl.RichTextItems).ToArray();
                    stetcherParallelTabsControl.ScreenReaderTextItems =
                        Convert4(parallelTabsControl.ScreenReaderTextItems).ToArray();
                    stetcherParallelTabsControl.ToolTipItems = Convert201511(parallelTabsControl.ToolTipItems).ToArray();
                    stetcherControl = stetcherParallelTabsControl;
                    break;
                //Ellipse
                case ControlKind.Ellipse:
                    var stetcherEllipseControl = new Ellipse201511();
                    // Ellipses and lines need only CopyTo; the rectangle case that follows adds a
                    // converted CornerRadius.
                    CopyTo((Ellipse) control, stetcherEllipseControl);
                    stetcherControl = stetcherEllipseControl;
                    break;
                //Line
                case ControlKind.Line:
                    var stetcherLineControl = new Line201511();
                    CopyTo((Line) control, stetcherLineControl);
                    stetcherControl = stetcherLineControl;
                    break;
                //Rectangle
                case ControlKind.Rectangle:
                    var stetcherRectangleControl = new Rectangle201511();
                    var rectangleControl = (Rectangle) control;
                    CopyTo(rectangleControl, stetcherRectangleControl);
                    stetcherRectangleControl.CornerRadius = TypesConvert.Convert(rectangleControl.CornerRadius.TypedValue);
                    stetcherControl = stetcherRectangleControl;
                    break;
                //EnumerationTextbox
                case ControlKind.EnumerationTextBox:
                    // Enumeration, set and lookup text boxes repeat the watermark pair used by the
                    // other input controls.
                    var stetcherEnumerationTextBoxControl = new EnumerationTextBox201511();
                    var enumerationTextBoxControl = (EnumerationTextBox) control;
                    CopyTo(enumerationTextBoxControl, stetcherEnumerationTextBoxControl);
                    stetcherEnumerationTextBoxControl.Watermark =
                        enumerationTextBoxControl.WatermarkDefinition;
                    stetcherEnumerationTextBoxControl.WatermarkFont =
                        TypesConvert.Convert(enumerationTextBoxControl.WatermarkFontName.FontDefinition);
                    stetcherControl = stetcherEnumerationTextBoxControl;
                    break;
                //SetTextbox
                case ControlKind.SetTextBox:
                    var stetcherSetTextbox = new SetTextBox201511();
                    var setTextbox = (SetTextBox) control;
                    CopyTo(setTextbox, stetcherSetTextbox);
                    stetcherSetTextbox.Watermark = setTextbox.WatermarkDefinition;
                    stetcherSetTextbox.WatermarkFont =
                        TypesConvert.Convert(setTextbox.WatermarkFontName.FontDefinition);
                    stetcherControl = stetcherSetTextbox;
                    break;
                //LookupTextBox
                case ControlKind.LookupTextBox:
                    var stetcherLookupTextBoxControl = new LookupTextBox201511();
                    var lookupTextBoxControl = (LookupTextBox) control;
                    CopyTo(lookupTextBoxControl, stetcherLookupTextBoxControl);
                    stetcherLookupTextBoxControl.Watermark = lookupTextBoxControl.WatermarkDefinition;
                    stetcherLookupTextBoxControl.WatermarkFont =
                        TypesConvert.Convert(lookupTextBoxControl.WatermarkFontName.FontDefinition);
                    // Unlike ShowHeaders on the next step, the result count is unwrapped with
                    // .Value. If TypedValue is a Nullable<T> with no value, that unwrapping throws
                    // InvalidOperationException here.
                    stetcherLookupTextBoxControl.MaximumResultCount =
                        lookupTextBoxControl.MaximumResultCount.TypedValue.Value;
                    stetcherLookupTextBoxControl.ShowHeaders = lookupTextBoxControl.ShowHeaders.TypedValue;
                    stetcherControl = stetcherLookupTextBoxControl;
                    break;
                //Number Slider
                case ControlKind.NumberSlider:
                    var stetcherNumberSliderControl = new NumberSlider201511();
                    var numberSliderControl = (NumberSlider) control;
                    CopyTo(numberSliderControl, stetcherNumberSliderControl);
                    stetcherNumberSliderControl.Watermark =
                        numberSliderControl.WatermarkDefinition;
                    stetcherNumberSliderControl.WatermarkFont =
                        TypesConvert.Convert(numberSliderControl.WatermarkFontName.FontDefinition);
                    // The label interval comes from GetLabelInterval() on the layout slider rather
                    // than from a stored typed value, so whatever that method derives is what the
                    // contract receives.
                    stetcherNumberSliderControl.LabelInterval = numberSliderControl.GetLabelInterval();
                    // Orientation and tick placement are enum-like values converted by
                    // TypesConvert.
                    stetcherNumberSliderControl.Orientation = TypesConvert.Convert(numberSliderControl.Orientation.TypedValue);
                    stetcherNumberSliderControl.TickPlacement = TypesConvert.Convert(numberSliderControl.TickPlacement.TypedValue);
                    // TicksPerInterval is unwrapped with .Value, like MaximumResultCount, while
                    // ThumbSize and TrackSize are copied as raw typed values.
                    stetcherNumberSliderControl.TicksPerInterval = numberSliderControl.TicksPerInterval.TypedValue.Value;
                    stetcherNumberSliderControl.ThumbSize = numberSliderControl.ThumbSize.TypedValue;
                    stetcherNumberSliderControl.TrackSize = numberSliderControl.TrackSize.TypedValue;
                    stetcherControl = stetcherNumberSliderControl;
                    break;
                //Index Control
                case ControlKind.IndexControl:
                    var stetcherIndexControlControl = new IndexControl201511();
                    var indexControl = (IndexControl) control;
                    CopyTo(indexControl, stetcherIndexControlControl);
                    stetcherIndexControlControl.RichTextItems =
                        Convert201511(indexControl.RichTextItems).ToArray();
                    // Screen reader items again use Convert4, while rich text and tooltip items
                    // use the Convert201511 collection overload.
                    stetcherIndexControlControl.ScreenReaderTextItems = Convert4(indexControl.ScreenReaderTextItems).ToArray();
                    stetcherIndexControlControl.ToolTipItems = Convert201511(indexControl.ToolTipItems).ToArray();
                    stetcherControl = stetcherIndexControlControl;
                    break;
                //Language Button
                case ControlKind.LanguageButton:
                    var stetcherLanguageButtonControl = new LanguageButton201511();
                    var languageButtonControl = (LanguageButton) control;
                    CopyTo(languageButtonControl, stetcherLanguageButtonControl);
                    // The reference is converted by Convert2 and then narrowed with `as`, so a
                    // result of another reference type leaves Reference null instead of throwing.
                    // Parallel and index item buttons below do the same with ParallelReference2
                    // and SectionReference2.
                    stetcherLanguageButtonControl.Reference = Convert2(languageButtonControl.Reference) as LanguageReference2;
                    stetcherControl = stetcherLanguageButtonControl;
                    break;
                //Parallel Button
                case ControlKind.ParallelButton:
                    var stetcherParallelButtonControl = new ParallelButton201511();
                    var parallelButtonControl = (ParallelButton) control;
                    CopyTo(parallelButtonControl, stetcherParallelButtonControl);
                    stetcherParallelButtonControl.Reference = Convert2(parallelButtonControl.Reference) as ParallelReference2;
                    stetcherControl = stetcherParallelButtonControl;
                    break;
                // Index Item Button
                case ControlKind.IndexItemButton:
                    var stetcherIndexItemButtonControl = new IndexItemButton201511();
                    var indexItemButtonControl = (IndexItemButton) control;
                    CopyTo(indexItemButtonControl, stetcherIndexItemButtonControl);
                    stetcherIndexItemButtonControl.Reference = Convert2(indexItemButtonControl.Reference) as SectionReference2;
                    stetcherControl = stetcherIndexItemButtonControl;
                    break;
                // Group Error Text Control
                case ControlKind.GroupErrorText:
                    var stetcherGroupErrorTextControl = new GroupErrorText201511();
                    var groupErrorTextControl = (GroupErrorText) control;
                    CopyTo(groupErrorTextControl, stetcherGroupErrorTextControl);
                    // Only the text is added beyond CopyTo, as in the ErrorText case.
                    stetcherGroupErrorTextControl.Text = Convert201511(groupErrorTextControl.Text.TypedValue);
                    stetcherControl = stetcherGroupErrorTextControl;
                    break;
                // Page Error Text Control
                case ControlKind.PageErrorText:
                    var stetcherPageErrorTextControl = new PageErrorText201511();
                    var pageErrorTextControl = (PageErrorText)control;
                    CopyTo(pageErrorTextControl, stetcherPageErrorTextControl);
                    stetcherPageErrorTextControl.Text = Convert201511(pageErrorTextControl.Text.TypedValue);
                    stetcherControl = stetcherPageErrorTextControl;
                    break;
                // Group Suppress Button Control
                case ControlKind.GroupSuppressButton:
                    var stetcherGroupSuppressButtonControl = new GroupSuppressButton201511();
                    var groupSuppressButtonControl = (GroupSuppressButton)control;
                    CopyTo(groupSuppressButtonControl, stetcherGroupSuppressButtonControl);
                    stetcherGroupSuppressButtonControl.Text = Convert201511(groupSuppressButtonControl.Text.TypedValue);
                    // Group and page suppress buttons set the same text, border width, border
                    // color and corner radius as SuppressButton, but CopyFont is not called for
                    // them.
                    stetcherGroupSuppressButtonControl.BorderWidth = TypesConvert.Convert(groupSuppressButtonControl.BorderWidth.TypedValue);
                    stetcherGroupSuppressButtonControl.BorderColor = TypesConvert.Convert(groupSuppressButtonControl.BorderColor.TypedValue);
                    stetcherGroupSuppressButtonControl.CornerRadius = TypesConvert.Convert(groupSuppressButtonControl.CornerRadius.TypedValue);
                    stetcherControl = stetcherGroupSuppressButtonControl;
                    break;
                // Page Suppress Button Control
                case ControlKind.PageSuppressButton:
                    var stetcherPageSuppressButtonControl = new PageSuppressButton201511();
                    var pageSuppressButtonControl = (PageSuppressButton)control;
                    CopyTo(pageSuppressButtonControl, stetcherPageSuppressButtonControl);
                    stetcherPageSuppressButtonControl.Text = Convert201511(pageSuppressButtonControl.Text.TypedValue);
                    stetcherPageSuppressButtonControl.BorderWidth = TypesConvert.Convert(pageSuppressButtonControl.BorderWidth.TypedValue);
                    stetcherPageSuppressButtonControl.BorderColor = TypesConvert.Convert(pageSuppressButtonControl.BorderColor.TypedValue);
                    stetcherPageSuppressButtonControl.CornerRadius = TypesConvert.Convert(pageSuppressButtonControl.CornerRadius.TypedValue);
                    stetcherControl = stetcherPageSuppressButtonControl;
                    break;
                // Audio and video controls rely on CopyTo alone.
                case ControlKind.AudioControl:
                    var stetcherAudioControl = new AudioControl201511();
                    CopyTo((AudioControl) control, stetcherAudioControl);
                    stetcherControl = stetcherAudioControl;
                    break;
                case ControlKind.VideoControl:
                    var stetcherVideoControl = new VideoControl201511();
                    CopyTo((VideoControl) control, stetcherVideoControl);
                    stetcherControl = stetcherVideoControl;
                    break;
                // Any ControlKind member without a case above ends conversion of the whole tree
                // here, with an ArgumentException naming the kind.
                default:
                    throw new ArgumentException(
                        string.Format(
                            "ResponseTransformer.Convert: Unexpected control of kind {0} in page",
                            control.Kind));
            }

            // The shared BaseControl settings below run after the kind-specific ones, so they
            // apply on top of whatever each case and its CopyTo set.
            if (stetcherControl != null)
            {
                // For all controls that can derive from BaseControl
                stetcherControl.Enabled = control.Enabled.TypedValue;
                // Screen reader text is assigned straight from its definition, unlike the tooltip,
                // which is converted.
                stetcherControl.ScreenReaderText = control.ScreenReaderTextDefinition;

                // The tooltip is converted only when a definition exists; without one, the
                // contract's ToolTip stays as constructed.
                if (control.ToolTipDefinition != null)
                {
                    stetcherControl.ToolTip = Convert201511(control.ToolTipDefinition);
                }

                // The tooltip font is converted whether or not a tooltip definition exists.
                stetcherControl.ToolTipFont = TypesConvert.Convert(control.ToolTipFontName.FontDefinition);
                // CustomProperties is cleared first, so that the contract holds null whenever
                // ShouldSerializeCustomProperties returns false. Otherwise TypesConvert.Convert2
                // builds the array from the layout's custom properties.
                stetcherControl.CustomProperties = null;
                if (control.ShouldSerializeCustomProperties())
                {
                    // -> CustomProperty2[]
                    stetcherControl.CustomProperties = TypesConvert.Convert2(control.CustomProperties);
                }
                // The nullable TemplateTarget is unwrapped by the cast and turned into its member
                // name with Enum.GetName. A value that is not a defined member yields null, and a
                // missing target leaves TemplateTargetName unset.
                if (control.TemplateTarget != null)
                {
                    // TemplateTarget? -> string
                    stetcherControl.TemplateTargetName = System.Enum.GetName(typeof(TemplateTarget),
                                                                            (TemplateTarget) control.TemplateTarget);
                }
                // The placeholder kind is named from the layout ControlKind enum in the same way,
                // e.g. ControlKind.Label becomes the string "Label". A missing kind leaves
                // PlaceholderKindName unset.
                if (control.PlaceHolderKind != null)
                {
                    // ControlKind? -> string;
                    stetcherControl.PlaceholderKindName = System.Enum.GetName(typeof(ControlKind),
                                                                            (ControlKind) control.PlaceHolderKind);
                }
            }

            // Every case that does not throw reaches here with a new contract object, and that
            // object is what the grid and panel cases above receive for their children.
            return stetcherControl;
        }
    }
}
