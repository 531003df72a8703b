/*
 * Converts a layout control, and through recursion any nested children, into the matching
 * data-contract control. Convert7 switches on the control's Kind and builds the contract object
 * for that kind. CopyTo fills the fields shared by the kind, and kind-specific properties are then
 * copied, mostly through TypesConvert and the other Convert overloads. Grid and Panel call
 * Convert7 again for their contents, so a whole control tree is converted depth-first. After the
 * switch, one common step sets enabled state, screen-reader text, tooltip, tooltip font and custom
 * properties on the result, and an unrecognised kind raises an ArgumentException.
 */
namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using PritaNor.Blaise.Layout.Controls;
    using PritaNor.Blaise.Runtime.DataConversion;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    using ContractControls = PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
    using LayoutControls = PritaNor.Blaise.Layout.Controls;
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
    using ImageControl = PritaNor.Blaise.Layout.Controls.ImageControl;
    using IndexControl = PritaNor.Blaise.Layout.Controls.IndexControl;
    using InputControl = PritaNor.Blaise.Layout.Controls.InputControl;
    using LanguageSelector = PritaNor.Blaise.Layout.Controls.LanguageSelector;
    using Line = PritaNor.Blaise.Layout.Controls.Line;
    using LookupControl = PritaNor.Blaise.Layout.Controls.LookupControl;
    using LookupTextBox = PritaNor.Blaise.Layout.Controls.LookupTextBox;
    using NumberSlider = PritaNor.Blaise.Layout.Controls.NumberSlider;
    using NumberTextBox = PritaNor.Blaise.Layout.Controls.NumberTextBox;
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

    /// <summary>
    ///     Converter of response types to data contracts.
    /// </summary>
    public static partial class ResponseTransformer
    {
        /// <summary>
        /// Converts the specified control to a data contract.
        /// </summary>
        /// <param name="control">The control to convert.</param>
        /// <returns>The control converted to a data contract.</returns>
        /// <exception cref="System.ArgumentException">An unexpected control.</exception>
        public static BaseControl7 Convert7(BaseControl control)
        {
            // Every case below assigns this variable and the default case throws instead, so any
            // value that reaches the common step after the switch was built by one of the cases.
            BaseControl7 result = null;

            // Dispatch is on Kind, not on the runtime type. Each case then casts with as to the
            // layout class that belongs to that kind and reads its properties at once, so Kind and
            // the concrete class of the control have to agree.
            switch (control.Kind)
            {
                case ControlKind.Grid:
                    // The Grid case is the recursive one. It converts each child with this same
                    // method and gathers the results into a new array on the contract grid.
                    var grid2 = new Grid7();
                    CopyTo(control as Grid, grid2);
                    var controls = new List<BaseControl7>();
                    // Children are visited in their source order and each one is converted fully,
                    // with its own children, before the next, so the output keeps the layout
                    // order. The recursion goes as deep as the nesting of grids and panels.
                    foreach (var child in ((Grid)control).Children)
                    {
                        var childControl = Convert7(child);
                        // A null conversion is skipped rather than stored, so the Children array
                        // never contains null entries.
                        if (childControl != null)
                        {
                            controls.Add(childControl);
                        }
                    }

                    // The list becomes an array only once, after all children are converted, so a
                    // grid with no children gets an empty array rather than null.
                    grid2.Children = controls.ToArray();
                    result = grid2;
                    break;
                case ControlKind.Panel:
                    var panel2 = new Panel7();
                    var logicPanel = control as Panel;
                    CopyTo(logicPanel, panel2);
                    // A panel holds at most one child. When it has none, the contract's Child
                    // keeps its default, and no recursive call is made.
                    if (logicPanel.Child != null)
                    {
                        panel2.Child = Convert7(logicPanel.Child);
                    }
                    // CornerRadius is read through TypedValue and passed to TypesConvert, which
                    // maps the layout value to the contract's type. The rectangle and the button
                    // cases use the same pattern.
                    panel2.CornerRadius = TypesConvert.Convert(logicPanel.CornerRadius.TypedValue);
                    result = panel2;
                    break;
                case ControlKind.Button:
                    var button2 = new Button7();
                    var button = control as Button;
                    CopyTo(button, button2);
                    // The click action is converted together with the ID of the button's Root and
                    // its RootPrefix, so the contract action is tied to the root the button
                    // belongs to. The image and hyperlink cases pass the same pair.
                    button2.OnClick = ActionDataContractConvert.Convert5(button.OnClick, button.Root.ID, button.RootPrefix);
                    // This call takes the typed text value, not a control, so overload resolution
                    // picks a different Convert7 than the one this method defines.
                    button2.Text = Convert7(button.Text.TypedValue);
                    button2.BorderWidth = TypesConvert.Convert(button.BorderWidth.TypedValue);
                    button2.CornerRadius = TypesConvert.Convert(button.CornerRadius.TypedValue);
                    // Among the button kinds, only Button and SuppressButton call CopyFont in this
                    // method. Special-answer, category, group and page suppress buttons get no
                    // font copied here.
                    CopyFont(button, button2);
                    result = button2;
                    break;
                case ControlKind.SuppressButton:
                    // A suppress button has no OnClick conversion. Unlike Button, it copies
                    // BorderColor besides BorderWidth and CornerRadius.
                    var button2S = new SuppressButton7();
                    var buttonS = control as SuppressButton;
                    CopyTo(buttonS, button2S);
                    button2S.Text = Convert7(buttonS.Text.TypedValue);
                    button2S.BorderWidth = TypesConvert.Convert(buttonS.BorderWidth.TypedValue);
                    button2S.BorderColor = TypesConvert.Convert(buttonS.BorderColor.TypedValue);
                    button2S.CornerRadius = TypesConvert.Convert(buttonS.CornerRadius.TypedValue);
                    CopyFont(buttonS, button2S);
                    result = button2S;
                    break;
                case ControlKind.CategoryCheckBox:
                    // Category check boxes and radio buttons, like the special-answer ones further
                    // down, carry nothing beyond what CopyTo and the common step after the switch
                    // set.
                    var checkBox2 = new CategoryCheckBox7();
                    var checkBox = control as CategoryCheckBox;
                    CopyTo(checkBox, checkBox2);
                    result = checkBox2;
                    break;
                case ControlKind.CategoryRadioButton:
                    var radioButton2 = new CategoryRadioButton7();
                    var radioButton = control as CategoryRadioButton;
                    CopyTo(radioButton, radioButton2);
                    result = radioButton2;
                    break;
                case ControlKind.ClassificationControl:
                    var classification2 = new ClassificationControl7();
                    var classification = control as ClassificationControl;
                    CopyTo(classification, classification2);
                    // Input-style controls share one pattern. The watermark definition is assigned
                    // as it is, and the watermark font is converted from the FontDefinition held
                    // by WatermarkFontName.
                    classification2.Watermark = classification.WatermarkDefinition;
                    classification2.WatermarkFont = TypesConvert.Convert(classification.WatermarkFontName.FontDefinition);
                    result = classification2;
                    break;
                case ControlKind.DateControl:
                    var dateBox2 = new DateControl7();
                    var dateBox = control as DateControl;
                    CopyTo(dateBox, dateBox2);
                    dateBox2.Watermark = dateBox.WatermarkDefinition;
                    dateBox2.WatermarkFont = TypesConvert.Convert(dateBox.WatermarkFontName.FontDefinition);
                    // Only the date and time controls also copy Appearance, converted from its
                    // typed value.
                    dateBox2.Appearance = TypesConvert.Convert(dateBox.Appearance.TypedValue);
                    result = dateBox2;
                    break;
                case ControlKind.DropDownList:
                    var dropDown2 = new DropDownList7();
                    var dropDown = control as DropDownList;
                    CopyTo(dropDown, dropDown2);
                    dropDown2.Watermark = dropDown.WatermarkDefinition;
                    dropDown2.WatermarkFont = TypesConvert.Convert(dropDown.WatermarkFontName.FontDefinition);
                    // The rich-text items are converted as a sequence and then turned into an
                    // array, which is the shape the contract property takes.
                    dropDown2.RichTextItems = Convert7(dropDown.RichTextItems).ToArray();
                    result = dropDown2;
                    break;
                case ControlKind.LookupControl:
                    var lookup2 = new LookupControl7();
                    var lookup = control as LookupControl;
                    CopyTo(lookup, lookup2);
                    lookup2.Watermark = lookup.WatermarkDefinition;
                    lookup2.WatermarkFont = TypesConvert.Convert(lookup.WatermarkFontName.FontDefinition);
                    result = lookup2;
                    break;
                case ControlKind.NumberTextBox:
                    var numberBox2 = new NumberTextBox7();
                    var numberBox = control as NumberTextBox;
                    CopyTo(numberBox, numberBox2);
                    numberBox2.Watermark = numberBox.WatermarkDefinition;
                    numberBox2.WatermarkFont = TypesConvert.Convert(numberBox.WatermarkFontName.FontDefinition);
                    result = numberBox2;
                    break;
                case ControlKind.StringTextBox:
                    var textBox2 = new StringTextBox7();
                    var textBox = control as StringTextBox;
                    CopyTo(textBox, textBox2);
                    textBox2.Watermark = textBox.WatermarkDefinition;
                    textBox2.WatermarkFont = TypesConvert.Convert(textBox.WatermarkFontName.FontDefinition);
                    // The password character is copied straight from its typed value, with no
                    // conversion step.
                    textBox2.PasswordChar = textBox.PasswordChar.TypedValue;
                    result = textBox2;
                    break;
                case ControlKind.TimeControl:
                    var timeBox2 = new TimeControl7();
                    var timeBox = control as TimeControl;
                    CopyTo(timeBox, timeBox2);
                    timeBox2.Watermark = timeBox.WatermarkDefinition;
                    timeBox2.WatermarkFont = TypesConvert.Convert(timeBox.WatermarkFontName.FontDefinition);
                    timeBox2.Appearance = TypesConvert.Convert(timeBox.Appearance.TypedValue);
                    result = timeBox2;
                    break;
                case ControlKind.SpecialAnswerButton:
                    var specialButton2 = new SpecialAnswerButton7();
                    var specialButton = control as SpecialAnswerButton;
                    CopyTo(specialButton, specialButton2);
                    specialButton2.Text = Convert7(specialButton.Text.TypedValue);
                    specialButton2.BorderWidth = TypesConvert.Convert(specialButton.BorderWidth.TypedValue);
                    specialButton2.CornerRadius = TypesConvert.Convert(specialButton.CornerRadius.TypedValue);
                    result = specialButton2;
                    break;
                case ControlKind.SpecialAnswerCheckBox:
                    var specialCheckBox2 = new SpecialAnswerCheckBox7();
                    var specialCheckBox = control as SpecialAnswerCheckBox;
                    CopyTo(specialCheckBox, specialCheckBox2);
                    result = specialCheckBox2;
                    break;
                case ControlKind.SpecialAnswerRadioButton:
                    var specialRadioButton2 = new SpecialAnswerRadioButton7();
                    var specialRadioButton = control as SpecialAnswerRadioButton;
                    CopyTo(specialRadioButton, specialRadioButton2);
                    result = specialRadioButton2;
                    break;
                case ControlKind.ResponseRadioButton:
                    // A ResponseRadioButton maps to ResponseControl7, which is the one case whose
                    // contract name does not mirror the layout name.
                    var response2 = new ResponseControl7();
                    var response = control as ResponseRadioButton;
                    CopyTo(response, response2);
                    result = response2;
                    break;
                case ControlKind.ErrorText:
                    var errorText2 = new ErrorTextControl7();
                    var errorText = control as ErrorText;
                    CopyTo(errorText, errorText2);
                    // Error text is converted in the same way as the Text of other controls, on
                    // top of the fields CopyTo fills.
                    errorText2.Text = Convert7(errorText.Text.TypedValue);
                    result = errorText2;
                    break;
                case ControlKind.CategoryButton:
                    var categoryButton2 = new CategoryButton7();
                    var categoryButton = control as CategoryButton;
                    CopyTo(categoryButton, categoryButton2);
                    categoryButton2.Text = Convert7(categoryButton.Text.TypedValue);
                    categoryButton2.BorderWidth = TypesConvert.Convert(categoryButton.BorderWidth.TypedValue);
                    categoryButton2.CornerRadius = TypesConvert.Convert(categoryButton.CornerRadius.TypedValue);
                    result = categoryButton2;
                    break;
                // These eight text-like kinds all produce a TextControl7 from the same TextControl
                // cast. Here they carry only the common fields and their converted text.
                case ControlKind.CategoryText:
                case ControlKind.FieldText:
                case ControlKind.DatamodelText:
                case ControlKind.GroupText:
                case ControlKind.Label:
                case ControlKind.PageIndex:
                case ControlKind.SpecialAnswerText:
                case ControlKind.SystemErrorText:
                    var textControl2 = new TextControl7();
                    var textControl = control as TextControl;
                    CopyTo(textControl, textControl2);
                    textControl2.Text = Convert7(textControl.Text.TypedValue);
                    result = textControl2;
                    break;
                case ControlKind.ImageControl:
                    var image2 = new ImageControl7();
                    var image = control as ImageControl;
                    CopyTo(image, image2);
                    // Source, URI and Opacity are copied as their raw typed values. PixelWidth and
                    // PixelHeight are read as plain properties, without TypedValue.
                    image2.Source = image.Source.TypedValue;
                    image2.URI = image.URI.TypedValue;
                    image2.Opacity = image.Opacity.TypedValue;
                    // Stretch is the only image property that goes through TypesConvert.
                    image2.Stretch = TypesConvert.Convert(image.Stretch.TypedValue);
                    image2.OnClick = ActionDataContractConvert.Convert5(image.OnClick, image.Root.ID, image.RootPrefix);
                    image2.PixelWidth = image.PixelWidth;
                    image2.PixelHeight = image.PixelHeight;
                    result = image2;
                    break;
                case ControlKind.Hyperlink:
                    var hyperlink2 = new HyperLink7();
                    var hyperlink = control as Hyperlink;
                    CopyTo(hyperlink, hyperlink2);
                    hyperlink2.OnClick = ActionDataContractConvert.Convert5(hyperlink.OnClick, hyperlink.Root.ID, hyperlink.RootPrefix);
                    hyperlink2.Text = Convert7(hyperlink.Text.TypedValue);
                    // Both text alignments are converted separately, which gives the hyperlink
                    // horizontal and vertical placement of its text.
                    hyperlink2.HorizontalTextAlignment = TypesConvert.Convert(hyperlink.HorizontalTextAlignment.TypedValue);
                    hyperlink2.VerticalTextAlignment = TypesConvert.Convert(hyperlink.VerticalTextAlignment.TypedValue);
                    result = hyperlink2;
                    break;
                case ControlKind.LanguageSelector:
                    // A language selector adds no kind-specific properties, so everything it
                    // carries comes from CopyTo and the common step.
                    var languageSelector2 = new LanguageSelector7();
                    var languageSelector = control as LanguageSelector;
                    CopyTo(languageSelector, languageSelector2);
                    result = languageSelector2;
                    break;
                case ControlKind.ParallelTabs:
                    var parallelTabs2 = new ParallelTabs7();
                    var parallelTabs = control as ParallelTabs;
                    CopyTo(parallelTabs, parallelTabs2);
                    // Rich-text and tooltip items use Convert7 while screen-reader items use
                    // Convert4. Each sequence is made into its own array, and the index control
                    // case does the same.
                    parallelTabs2.RichTextItems = Convert7(parallelTabs.RichTextItems).ToArray();
                    parallelTabs2.ScreenReaderTextItems = Convert4(parallelTabs.ScreenReaderTextItems).ToArray();
                    parallelTabs2.ToolTipItems = Convert7(parallelTabs.ToolTipItems).ToArray();
                    result = parallelTabs2;
                    break;
                case ControlKind.Ellipse:
                    var ellipse2 = new Ellipse7();
                    var ellipse = control as Ellipse;
                    CopyTo(ellipse, ellipse2);
                    result = ellipse2;
                    break;
                case ControlKind.Line:
                    var line2 = new Line7();
                    var line = control as Line;
                    CopyTo(line, line2);
                    result = line2;
                    break;
                case ControlKind.Rectangle:
                    var rectangle2 = new Rectangle7();
                    var rectangle = control as Rectangle;
                    CopyTo(rectangle, rectangle2);
                    // Among the shapes, only the rectangle copies a corner radius; ellipse and
                    // line rely on CopyTo alone.
                    rectangle2.CornerRadius = TypesConvert.Convert(rectangle.CornerRadius.TypedValue);
                    result = rectangle2;
                    break;
                case ControlKind.EnumerationTextBox:
                    var enumerationControl2 = new EnumerationTextBox7();
                    var enumerationControl = control as EnumerationTextBox;
                    CopyTo(enumerationControl, enumerationControl2);
                    enumerationControl2.Watermark = enumerationControl.WatermarkDefinition;
                    enumerationControl2.WatermarkFont = TypesConvert.Convert(enumerationControl.WatermarkFontName.FontDefinition);
                    result = enumerationControl2;
                    break;
                case ControlKind.SetTextBox:
                    var setControl2 = new SetTextBox7();
                    var setControl = control as SetTextBox;
                    CopyTo(setControl, setControl2);
                    setControl2.Watermark = setControl.WatermarkDefinition;
                    setControl2.WatermarkFont = TypesConvert.Convert(setControl.WatermarkFontName.FontDefinition);
                    result = setControl2;
                    break;
                case ControlKind.LookupTextBox:
                    var lookupControl2 = new LookupTextBox7();
                    var lookupControl = control as LookupTextBox;
                    CopyTo(lookupControl, lookupControl2);
                    lookupControl2.Watermark = lookupControl.WatermarkDefinition;
                    lookupControl2.WatermarkFont = TypesConvert.Convert(lookupControl.WatermarkFontName.FontDefinition);
                    // MaximumResultCount and, in the slider case, TicksPerInterval are read
                    // through TypedValue.Value, so these settings must carry a value when the
                    // conversion runs.
                    lookupControl2.MaximumResultCount = lookupControl.MaximumResultCount.TypedValue.Value;
                    lookupControl2.ShowHeaders = lookupControl.ShowHeaders.TypedValue;
                    result = lookupControl2;
                    break;
                case ControlKind.NumberSlider:
                    var numberSlider2 = new NumberSlider7();
                    var numberSlider = control as NumberSlider;
                    // The control is passed typed as InputControl, so the CopyTo overload for
                    // InputControl is the one bound at compile time for the slider.
                    CopyTo(control as InputControl, numberSlider2);
                    numberSlider2.Watermark = numberSlider.WatermarkDefinition;
                    numberSlider2.WatermarkFont = TypesConvert.Convert(numberSlider.WatermarkFontName.FontDefinition);
                    // The label interval comes from a method on the slider instead of a typed
                    // property, so any derivation it does happens in the layout class.
                    numberSlider2.LabelInterval = numberSlider.GetLabelInterval();
                    numberSlider2.Orientation = TypesConvert.Convert(numberSlider.Orientation.TypedValue);
                    numberSlider2.TickPlacement = TypesConvert.Convert(numberSlider.TickPlacement.TypedValue);
                    numberSlider2.TicksPerInterval = numberSlider.TicksPerInterval.TypedValue.Value;
                    // Thumb and track sizes are copied as raw typed values; orientation and tick
                    // placement above go through TypesConvert.
                    numberSlider2.ThumbSize = numberSlider.ThumbSize.TypedValue;
                    numberSlider2.TrackSize = numberSlider.TrackSize.TypedValue;
                    result = numberSlider2;
                    break;
                case ControlKind.IndexControl:
                    var index2 = new IndexControl7();
                    var index = control as IndexControl;
                    CopyTo(index, index2);
                    index2.RichTextItems = Convert7(index.RichTextItems).ToArray();
                    index2.ScreenReaderTextItems = Convert4(index.ScreenReaderTextItems).ToArray();
                    index2.ToolTipItems = Convert7(index.ToolTipItems).ToArray();
                    result = index2;
                    break;
                case ControlKind.LanguageButton:
                    var languageButton2 = new LanguageButton7();
                    var languageButton = control as LanguageButton;
                    CopyTo(languageButton, languageButton2);
                    // Convert2 result is narrowed with as. If it does not return a
                    // LanguageReference2, Reference is null and no exception is raised. The
                    // parallel and index-item buttons follow the same rule with their own
                    // reference types.
                    languageButton2.Reference =
                            Convert2(languageButton.Reference) as LanguageReference2;
                    result = languageButton2;
                    break;
                case ControlKind.ParallelButton:
                    var parallelButton2 = new ParallelButton7();
                    var parallelButton = control as ParallelButton;
                    CopyTo(parallelButton, parallelButton2);
                    parallelButton2.Reference =
                            Convert2(parallelButton.Reference) as ParallelReference2;
                    result = parallelButton2;
                    break;
                case ControlKind.IndexItemButton:
                    var indexItemButton2 = new IndexItemButton7();
                    var indexItemButton = control as IndexItemButton;
                    CopyTo(indexItemButton, indexItemButton2);
                    indexItemButton2.Reference =
                            Convert2(indexItemButton.Reference) as SectionReference2;
                    result = indexItemButton2;
                    break;
                case ControlKind.GroupErrorText:
                    // The layout and contract namespaces both define GroupErrorText, so the
                    // aliases pick the contract type to create and the layout type to read. The
                    // page error text and the group and page suppress buttons below use the same
                    // split.
                    var errorTextGroup = new ContractControls.GroupErrorText();
                    var errorTextGroup2 = control as LayoutControls.GroupErrorText;
                    CopyTo(errorTextGroup2, errorTextGroup);
                    errorTextGroup.Text = Convert7(errorTextGroup2.Text.TypedValue);
                    result = errorTextGroup;
                    break;
                case ControlKind.PageErrorText:
                    var errorTextPage = new ContractControls.PageErrorText();
                    var errorTextPage2 = control as LayoutControls.PageErrorText;
                    CopyTo(errorTextPage2, errorTextPage);
                    errorTextPage.Text = Convert7(errorTextPage2.Text.TypedValue);
                    result = errorTextPage;
                    break;
                case ControlKind.GroupSuppressButton:
                    var buttonSGroup = new ContractControls.GroupSuppressButton();
                    var buttonSGroup2 = control as LayoutControls.GroupSuppressButton;
                    CopyTo(buttonSGroup2, buttonSGroup);
                    buttonSGroup.Text = Convert7(buttonSGroup2.Text.TypedValue);
                    // Group and page suppress buttons copy the same four properties as
                    // SuppressButton but make no CopyFont call.
                    buttonSGroup.BorderWidth = TypesConvert.Convert(buttonSGroup2.BorderWidth.TypedValue);
                    buttonSGroup.BorderColor = TypesConvert.Convert(buttonSGroup2.BorderColor.TypedValue);
                    buttonSGroup.CornerRadius = TypesConvert.Convert(buttonSGroup2.CornerRadius.TypedValue);
                    result = buttonSGroup;
                    break;
                case ControlKind.PageSuppressButton:
                    var buttonSPage = new ContractControls.PageSuppressButton();
                    var buttonSPage2 = control as LayoutControls.PageSuppressButton;
                    CopyTo(buttonSPage2, buttonSPage);
                    buttonSPage.Text = Convert7(buttonSPage2.Text.TypedValue);
                    buttonSPage.BorderWidth = TypesConvert.Convert(buttonSPage2.BorderWidth.TypedValue);
                    buttonSPage.BorderColor = TypesConvert.Convert(buttonSPage2.BorderColor.TypedValue);
                    buttonSPage.CornerRadius = TypesConvert.Convert(buttonSPage2.CornerRadius.TypedValue);
                    result = buttonSPage;
                    break;
                // Any kind without a case, including new values added to ControlKind, ends the
                // whole conversion with an ArgumentException. The message names the kind, so the
                // caller gets no partial tree.
                default:
                    throw new ArgumentException(
                        string.Format("ResponseTransformer.Convert: Unexpected control of kind {0} in page", control.Kind));
            }

            // This common step runs after the kind-specific work, so the values set here win over
            // any that CopyTo or a case may have written to the same fields.
            if (result != null)
            {
                // Enabled comes from the typed value and the screen-reader text definition is
                // assigned as it is, for every kind alike.
                result.Enabled = control.Enabled.TypedValue;
                result.ScreenReaderText = control.ScreenReaderTextDefinition;
                // The tooltip is converted only when a definition exists. Otherwise the contract
                // ToolTip keeps its default and Convert7 is not called with null.
                if (control.ToolTipDefinition != null)
                {
                    result.ToolTip = Convert7(control.ToolTipDefinition);
                }

                // The tooltip font is converted whether or not a tooltip was set.
                result.ToolTipFont = TypesConvert.Convert(control.ToolTipFontName.FontDefinition);
                // CustomProperties is cleared first so the result holds null unless the check
                // below decides that the control's custom properties should be serialized.
                result.CustomProperties = null;

                if (control.ShouldSerializeCustomProperties())
                {
                    // Only when ShouldSerializeCustomProperties returns true are the properties
                    // converted with TypesConvert.Convert2 and attached.
                    result.CustomProperties = TypesConvert.Convert2(control.CustomProperties);
                }
            }

            // The returned object is a new contract instance, and for grids and panels it holds
            // the converted subtree built by the recursive calls above.
            return result;
        }
    }
}
