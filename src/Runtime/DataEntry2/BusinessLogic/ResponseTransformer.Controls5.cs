/*
 * Builds a tree of serialisable "5" control objects from a tree of layout controls, one node at a
 * time. Convert5 switches on the control's Kind and creates the matching target type. A CopyTo
 * overload fills the shared properties, and then the properties only that kind has are set, with
 * Convert5 calling itself for a grid's children and a panel's child. Texts, rich-text item lists
 * and tooltips go through other Convert5 and Convert4 overloads of this partial class, fonts and
 * measures through TypesConvert, click actions through ActionDataContractConvert and references
 * through Convert2. After the switch every result gets the same enabled state, screen-reader text
 * and optional tooltip, so a nested control is finished before its parent's common step runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.Language;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Instrument.Settings;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public static partial class ResponseTransformer
    {
        /// <summary>
        /// Converts one layout control, and every control nested inside it, into its data-contract
        /// counterpart. The Kind value alone picks the branch, and each branch then casts with "as"
        /// to the class it expects, so Kind must match the object's actual class. If it does not,
        /// the cast gives null and the first member read on it throws NullReferenceException. A
        /// kind with no case throws ArgumentException. Example: a Grid holding a Panel whose Child
        /// is a Label yields a Grid5 whose Children holds one Panel5, whose Child is a
        /// TextControl5, each finished by the common step at the end.
        /// </summary>
        public static BaseControl5 Convert5(Blaise.Layout.Controls.BaseControl control)
        {
            // Every case below assigns a newly built object here and the default case throws, so
            // this null start value only matters before the switch runs.
            BaseControl5 layoutControl5 = null;

            var layoutControl = control.Kind;

            // Each case ends in break. Cases with several labels, such as the text kinds further
            // down, share one body.
            switch (layoutControl)
            {
                // The grid's own properties are copied first and its children are converted
                // afterwards. The children array is built fresh from the converted list, so it
                // keeps the order of gridControl.Children.
                case Blaise.Layout.Controls.ControlKind.Grid:
                    var grievControl5 = new Grid5();
                    CopyTo(control as Blaise.Layout.Controls.Grid, grievControl5);
                    var gridControl = control as Blaise.Layout.Controls.Grid;

                    var childControls = new List<BaseControl5>();
                    // Each child goes through this same method, so the recursion is as deep as the
                    // layout tree. A child of an unsupported kind throws out of the whole
                    // conversion, not just out of that child.
                    foreach (var child in gridControl.Children)
                    {
                        var newChild = Convert5(child);
                        // A null result is left out, so Children holds only converted entries, and
                        // its length can be smaller than the source list's.
                        if (newChild != null)
                        {
                            childControls.Add(newChild);
                        }
                    }
                    // A grid with no children gets an empty array here rather than null.
                    grievControl5.Children = childControls.ToArray();
                    layoutControl5 = grievControl5;
                    break;

                case Blaise.Layout.Controls.ControlKind.Panel:
                    var panelControl5 = new Panel5();
                    var panelControl = control as Blaise.Layout.Controls.Panel;
                    CopyTo(panelControl, panelControl5);
                    // A panel without a child keeps whatever Child value Panel5 has after
                    // construction; only an existing child is converted.
                    if (panelControl.Child != null)
                    {
                        panelControl5.Child = Convert5(panelControl.Child);
                    }
                    // The corner radius is read through its TypedValue and mapped by TypesConvert.
                    // The same pattern repeats for the button kinds and for Rectangle.
                    panelControl5.CornerRadius = TypesConvert.Convert(panelControl.CornerRadius.TypedValue);
                    layoutControl5 = panelControl5;
                    break;

                // Button, SuppressButton, SpecialAnswerButton and CategoryButton all get text,
                // border width and corner radius. Of these, only Button gets a click action, and
                // only SuppressButton also gets a border colour.
                case Blaise.Layout.Controls.ControlKind.Button:
                    var buttonControl5 = new Button5();
                    var buttonControl = control as Blaise.Layout.Controls.Button;
                    CopyTo(buttonControl, buttonControl5);
                    // The click action is converted together with the root's ID and RootPrefix, so
                    // the converted action is tied to the root the button sits under. ImageControl
                    // and Hyperlink pass the same two values for their actions.
                    buttonControl5.OnClick = ActionDataContractConvert.Convert4(buttonControl.OnClick, buttonControl.Root.ID, buttonControl.RootPrefix);
                    // Text conversion takes the control's own font definition and horizontal text
                    // alignment, so the rich text carries the styling that the control itself is
                    // set up with.
                    buttonControl5.Text = Convert5(buttonControl.Text.TypedValue, buttonControl.FontName.FontDefinition, buttonControl.HorizontalTextAlignment.TypedValue);
                    buttonControl5.BorderWidth = TypesConvert.Convert(buttonControl.BorderWidth.TypedValue);
                    buttonControl5.CornerRadius = TypesConvert.Convert(buttonControl.CornerRadius.TypedValue);
                    layoutControl5 = buttonControl5;
                    break;

                case Blaise.Layout.Controls.ControlKind.SuppressButton:
                    var suppressButtonControl5 = new SuppressButton5();
                    var suppressButtonControl = control as Blaise.Layout.Controls.SuppressButton;
                    CopyTo(suppressButtonControl, suppressButtonControl5);
                    suppressButtonControl5.Text = Convert5(suppressButtonControl.Text.TypedValue, suppressButtonControl.FontName.FontDefinition, suppressButtonControl.HorizontalTextAlignment.TypedValue);
                    suppressButtonControl5.BorderWidth = TypesConvert.Convert(suppressButtonControl.BorderWidth.TypedValue);
                    suppressButtonControl5.BorderColor = TypesConvert.Convert(suppressButtonControl.BorderColor.TypedValue);
                    suppressButtonControl5.CornerRadius = TypesConvert.Convert(suppressButtonControl.CornerRadius.TypedValue);
                    layoutControl5 = suppressButtonControl5;
                    break;

                // These two kinds, like the special-answer boxes, ResponseRadioButton,
                // LanguageSelector, Ellipse and Line, get nothing beyond what CopyTo and the
                // common step after the switch set.
                case Blaise.Layout.Controls.ControlKind.CategoryCheckBox:
                    var categoryCheckBoxControl5 = new CategoryCheckBox5();
                    CopyTo(control as Blaise.Layout.Controls.CategoryCheckBox, categoryCheckBoxControl5);
                    layoutControl5 = categoryCheckBoxControl5;
                    break;

                case Blaise.Layout.Controls.ControlKind.CategoryRadioButton:
                    var categoryRadioButtonControl5 = new CategoryRadioButton5();
                    CopyTo(control as Blaise.Layout.Controls.CategoryRadioButton, categoryRadioButtonControl5);
                    layoutControl5 = categoryRadioButtonControl5;
                    break;

                // Input kinds with a watermark copy the watermark definition as it is. The
                // watermark font is taken from WatermarkFontName and converted separately through
                // TypesConvert.
                case Blaise.Layout.Controls.ControlKind.ClassificationControl:
                    var classificationControl5 = new ClassificationControl5();
                    var classificationControl = control as Blaise.Layout.Controls.ClassificationControl;
                    CopyTo(classificationControl, classificationControl5);
                    classificationControl5.Watermark = classificationControl.WatermarkDefinition;
                    classificationControl5.WatermarkFont = TypesConvert.Convert(classificationControl.WatermarkFontName.FontDefinition);
                    layoutControl5 = classificationControl5;
                    break;

                // Date and time controls also carry an Appearance value, which is converted
                // through TypesConvert.
                case Blaise.Layout.Controls.ControlKind.DateControl:
                    var dateControl5 = new DateControl5();
                    var dateControl = control as Blaise.Layout.Controls.DateControl;
                    CopyTo(dateControl, dateControl5);
                    dateControl5.Watermark = dateControl.WatermarkDefinition;
                    dateControl5.WatermarkFont = TypesConvert.Convert(dateControl.WatermarkFontName.FontDefinition);
                    dateControl5.Appearance = TypesConvert.Convert(dateControl.Appearance.TypedValue);
                    layoutControl5 = dateControl5;
                    break;

                case Blaise.Layout.Controls.ControlKind.DropDownList:
                    var dropDownListControl5 = new DropDownList5();
                    var dropDownListControl = control as Blaise.Layout.Controls.DropDownList;
                    CopyTo(dropDownListControl, dropDownListControl5);
                    dropDownListControl5.Watermark = dropDownListControl.WatermarkDefinition;
                    dropDownListControl5.WatermarkFont = TypesConvert.Convert(dropDownListControl.WatermarkFontName.FontDefinition);
                    // The drop-down items are rich texts, converted as a sequence with the list's
                    // font and alignment and then turned into an array.
                    dropDownListControl5.RichTextItems = Convert5(dropDownListControl.RichTextItems, dropDownListControl.FontName.FontDefinition, dropDownListControl.HorizontalTextAlignment.TypedValue).ToArray();
                    layoutControl5 = dropDownListControl5;
                    break;

                case Blaise.Layout.Controls.ControlKind.LookupControl:
                    var lookupControl5 = new LookupControl5();
                    var lookupControl = control as Blaise.Layout.Controls.LookupControl;
                    CopyTo(lookupControl, lookupControl5);
                    lookupControl5.Watermark = lookupControl.WatermarkDefinition;
                    lookupControl5.WatermarkFont = TypesConvert.Convert(lookupControl.WatermarkFontName.FontDefinition);
                    layoutControl5 = lookupControl5;
                    break;

                case Blaise.Layout.Controls.ControlKind.NumberTextBox:
                    var numberTextBox5 = new NumberTextBox5();
                    var numberTextBox = control as Blaise.Layout.Controls.NumberTextBox;
                    CopyTo(numberTextBox, numberTextBox5);
                    numberTextBox5.Watermark = numberTextBox.WatermarkDefinition;
                    numberTextBox5.WatermarkFont = TypesConvert.Convert(numberTextBox.WatermarkFontName.FontDefinition);
                    layoutControl5 = numberTextBox5;
                    break;

                case Blaise.Layout.Controls.ControlKind.StringTextBox:
                    var stringTextBox5 = new StringTextBox5();
                    var stringTextBox = control as Blaise.Layout.Controls.StringTextBox;
                    CopyTo(stringTextBox, stringTextBox5);
                    stringTextBox5.Watermark = stringTextBox.WatermarkDefinition;
                    stringTextBox5.WatermarkFont = TypesConvert.Convert(stringTextBox.WatermarkFontName.FontDefinition);
                    // PasswordChar is copied from its typed value without any conversion.
                    stringTextBox5.PasswordChar = stringTextBox.PasswordChar.TypedValue;
                    layoutControl5 = stringTextBox5;
                    break;

                case Blaise.Layout.Controls.ControlKind.TimeControl:
                    var timeControl5 = new TimeControl5();
                    var timeControl = control as Blaise.Layout.Controls.TimeControl;
                    CopyTo(timeControl, timeControl5);
                    timeControl5.Watermark = timeControl.WatermarkDefinition;
                    timeControl5.WatermarkFont = TypesConvert.Convert(timeControl.WatermarkFontName.FontDefinition);
                    timeControl5.Appearance = TypesConvert.Convert(timeControl.Appearance.TypedValue);
                    layoutControl5 = timeControl5;
                    break;

                case Blaise.Layout.Controls.ControlKind.SpecialAnswerButton:
                    var specialAnswerButton5 = new SpecialAnswerButton5();
                    var specialAnswerButtonControl = control as Blaise.Layout.Controls.SpecialAnswerButton;
                    CopyTo(specialAnswerButtonControl, specialAnswerButton5);
                    specialAnswerButton5.Text = Convert5(specialAnswerButtonControl.Text.TypedValue, specialAnswerButtonControl.FontName.FontDefinition, specialAnswerButtonControl.HorizontalTextAlignment.TypedValue);
                    specialAnswerButton5.BorderWidth = TypesConvert.Convert(specialAnswerButtonControl.BorderWidth.TypedValue);
                    specialAnswerButton5.CornerRadius = TypesConvert.Convert(specialAnswerButtonControl.CornerRadius.TypedValue);
                    layoutControl5 = specialAnswerButton5;
                    break;

                case Blaise.Layout.Controls.ControlKind.SpecialAnswerCheckBox:
                    var specialAnswerCheckBox5 = new SpecialAnswerCheckBox5();
                    CopyTo(control as Blaise.Layout.Controls.SpecialAnswerCheckBox, specialAnswerCheckBox5);
                    layoutControl5 = specialAnswerCheckBox5;
                    break;

                case Blaise.Layout.Controls.ControlKind.SpecialAnswerRadioButton:
                    var specialAnswerRadioButton5 = new SpecialAnswerRadioButton5();
                    CopyTo(control as Blaise.Layout.Controls.SpecialAnswerRadioButton, specialAnswerRadioButton5);
                    layoutControl5 = specialAnswerRadioButton5;
                    break;

                // ResponseRadioButton maps to the general ResponseControl5 type, not to a
                // radio-specific one.
                case Blaise.Layout.Controls.ControlKind.ResponseRadioButton:
                    var responseControl5 = new ResponseControl5();
                    CopyTo(control as Blaise.Layout.Controls.ResponseRadioButton, responseControl5);
                    layoutControl5 = responseControl5;
                    break;

                // ErrorText gets its own ErrorTextControl5 with converted text. SystemErrorText
                // instead falls into the shared text-control group below.
                case Blaise.Layout.Controls.ControlKind.ErrorText:
                    var errorTextControl5 = new ErrorTextControl5();
                    var errorTextControl = control as Blaise.Layout.Controls.ErrorText;
                    CopyTo(errorTextControl, errorTextControl5);
                    errorTextControl5.Text = Convert5(errorTextControl.Text.TypedValue, errorTextControl.FontName.FontDefinition, errorTextControl.HorizontalTextAlignment.TypedValue);
                    layoutControl5 = errorTextControl5;
                    break;

                case Blaise.Layout.Controls.ControlKind.CategoryButton:
                    var categoryButtonControl5 = new CategoryButton5();
                    var categoryButtonControl = control as Blaise.Layout.Controls.CategoryButton;
                    CopyTo(categoryButtonControl, categoryButtonControl5);
                    categoryButtonControl5.Text = Convert5(categoryButtonControl.Text.TypedValue, categoryButtonControl.FontName.FontDefinition, categoryButtonControl.HorizontalTextAlignment.TypedValue);
                    categoryButtonControl5.BorderWidth = TypesConvert.Convert(categoryButtonControl.BorderWidth.TypedValue);
                    categoryButtonControl5.CornerRadius = TypesConvert.Convert(categoryButtonControl.CornerRadius.TypedValue);
                    layoutControl5 = categoryButtonControl5;
                    break;

                // Eight text-like kinds share this branch and all become TextControl5. The cast to
                // TextControl requires each of them to be a TextControl at run time.
                case Blaise.Layout.Controls.ControlKind.CategoryText:
                case Blaise.Layout.Controls.ControlKind.DatamodelText:
                case Blaise.Layout.Controls.ControlKind.FieldText:
                case Blaise.Layout.Controls.ControlKind.GroupText:
                case Blaise.Layout.Controls.ControlKind.Label:
                case Blaise.Layout.Controls.ControlKind.PageIndex:
                case Blaise.Layout.Controls.ControlKind.SpecialAnswerText:
                case Blaise.Layout.Controls.ControlKind.SystemErrorText:
                    var textControl5 = new TextControl5();
                    var textControl = control as Blaise.Layout.Controls.TextControl;
                    CopyTo(textControl, textControl5);
                    textControl5.Text = Convert5(textControl.Text.TypedValue, textControl.FontName.FontDefinition, textControl.HorizontalTextAlignment.TypedValue);
                    layoutControl5 = textControl5;
                    break;

                // Source, URI and Opacity are copied from their typed values without conversion;
                // only Stretch and the click action are converted.
                case Blaise.Layout.Controls.ControlKind.ImageControl:
                    var imageControl5 = new ImageControl5();
                    var imageControl = control as Blaise.Layout.Controls.ImageControl;
                    CopyTo(imageControl, imageControl5);
                    imageControl5.Source = imageControl.Source.TypedValue;
                    imageControl5.URI = imageControl.URI.TypedValue;
                    imageControl5.Opacity = imageControl.Opacity.TypedValue;
                    imageControl5.Stretch = TypesConvert.Convert(imageControl.Stretch.TypedValue);
                    imageControl5.OnClick = ActionDataContractConvert.Convert4(imageControl.OnClick, imageControl.Root.ID, imageControl.RootPrefix);
                    layoutControl5 = imageControl5;
                    break;

                case Blaise.Layout.Controls.ControlKind.Hyperlink:
                    var hyperlink5 = new HyperLink5();
                    var hyperlink = control as Blaise.Layout.Controls.Hyperlink;
                    CopyTo(hyperlink, hyperlink5);
                    hyperlink5.OnClick = ActionDataContractConvert.Convert4(hyperlink.OnClick, hyperlink.Root.ID, hyperlink.RootPrefix);
                    hyperlink5.Text = Convert5(hyperlink.Text.TypedValue, hyperlink.FontName.FontDefinition, hyperlink.HorizontalTextAlignment.TypedValue);
                    // Besides passing the alignment into the text conversion, the hyperlink also
                    // stores its horizontal and vertical text alignment as properties of its own.
                    hyperlink5.HorizontalTextAlignment = TypesConvert.Convert(hyperlink.HorizontalTextAlignment.TypedValue);
                    hyperlink5.VerticalTextAlignment = TypesConvert.Convert(hyperlink.VerticalTextAlignment.TypedValue);
                    layoutControl5 = hyperlink5;
                    break;

                case Blaise.Layout.Controls.ControlKind.LanguageSelector:
                    var languageSelector5 = new LanguageSelector5();
                    CopyTo(control as Blaise.Layout.Controls.LanguageSelector, languageSelector5);
                    layoutControl5 = languageSelector5;
                    break;

                // ParallelTabs and IndexControl build the same three item lists. Rich texts use
                // the control's font and alignment, screen-reader texts go through Convert4 with
                // no font, and tooltips use the tooltip font with a fixed left alignment.
                case Blaise.Layout.Controls.ControlKind.ParallelTabs:
                    var parallelTabs5 = new ParallelTabs5();
                    var parallelTabsControl = control as Blaise.Layout.Controls.ParallelTabs;
                    CopyTo(parallelTabsControl, parallelTabs5);
                    parallelTabs5.RichTextItems = Convert5(parallelTabsControl.RichTextItems, parallelTabsControl.FontName.FontDefinition, parallelTabsControl.HorizontalTextAlignment.TypedValue).ToArray();
                    parallelTabs5.ScreenReaderTextItems = Convert4(parallelTabsControl.ScreenReaderTextItems).ToArray();
                    // Tooltip items are always left-aligned whatever the control's
                    // HorizontalTextAlignment is, the same choice the common tooltip step makes.
                    parallelTabs5.ToolTipItems = Convert5(parallelTabsControl.ToolTipItems, parallelTabsControl.ToolTipFontName.FontDefinition, HorizontalAlignment.Left).ToArray();
                    layoutControl5 = parallelTabs5;
                    break;

                case Blaise.Layout.Controls.ControlKind.Ellipse:
                    var ellipseControl5 = new Ellipse5();
                    CopyTo(control as Blaise.Layout.Controls.Ellipse, ellipseControl5);
                    layoutControl5 = ellipseControl5;
                    break;

                case Blaise.Layout.Controls.ControlKind.Line:
                    var lineControl5 = new Line5();
                    CopyTo(control as Blaise.Layout.Controls.Line, lineControl5);
                    layoutControl5 = lineControl5;
                    break;

                // Rectangle is the only shape here that keeps a corner radius; Ellipse and Line
                // take only what CopyTo sets.
                case Blaise.Layout.Controls.ControlKind.Rectangle:
                    var rectangle5 = new Rectangle5();
                    var rectangle = control as Blaise.Layout.Controls.Rectangle;
                    CopyTo(rectangle, rectangle5);
                    rectangle5.CornerRadius = TypesConvert.Convert(rectangle.CornerRadius.TypedValue);
                    layoutControl5 = rectangle5;
                    break;

                case Blaise.Layout.Controls.ControlKind.EnumerationTextBox:
                    var enumerationTextBox5 = new EnumerationTextBox5();
                    var enumerationTextBoxControl = control as Blaise.Layout.Controls.EnumerationTextBox;
                    CopyTo(enumerationTextBoxControl, enumerationTextBox5);
                    enumerationTextBox5.Watermark = enumerationTextBoxControl.WatermarkDefinition;
                    enumerationTextBox5.WatermarkFont = TypesConvert.Convert(enumerationTextBoxControl.WatermarkFontName.FontDefinition);
                    layoutControl5 = enumerationTextBox5;
                    break;

                // EnumerationTextBox, SetTextBox and LookupTextBox follow the same watermark
                // pattern as the other text boxes.
                case Blaise.Layout.Controls.ControlKind.SetTextBox:
                    var setTextBox5 = new SetTextBox5();
                    var setTextBoxControl = control as Blaise.Layout.Controls.SetTextBox;
                    CopyTo(setTextBoxControl, setTextBox5);
                    setTextBox5.Watermark = setTextBoxControl.WatermarkDefinition;
                    setTextBox5.WatermarkFont = TypesConvert.Convert(setTextBoxControl.WatermarkFontName.FontDefinition);
                    layoutControl5 = setTextBox5;
                    break;

                // A lookup text box adds the maximum number of results and whether headers are
                // shown, on top of the watermark settings.
                case Blaise.Layout.Controls.ControlKind.LookupTextBox:
                    var lookupTextBox5 = new LookupTextBox5();
                    var lookupTextBoxControl = control as Blaise.Layout.Controls.LookupTextBox;
                    CopyTo(lookupTextBoxControl, lookupTextBox5);
                    lookupTextBox5.Watermark = lookupTextBoxControl.WatermarkDefinition;
                    lookupTextBox5.WatermarkFont = TypesConvert.Convert(lookupTextBoxControl.WatermarkFontName.FontDefinition);
                    lookupTextBox5.MaximumResultCount = lookupTextBoxControl.MaximumResultCount.TypedValue.Value;
                    lookupTextBox5.ShowHeaders = lookupTextBoxControl.ShowHeaders.TypedValue;
                    layoutControl5 = lookupTextBox5;
                    break;

                // The slider is passed to CopyTo as InputControl. C# overload resolution therefore
                // picks the CopyTo overload for that static type, not one for NumberSlider.
                case Blaise.Layout.Controls.ControlKind.NumberSlider:
                    var numberSliderControl = control as Blaise.Layout.Controls.NumberSlider;
                    var numberSlider5 = new NumberSlider5();
                    CopyTo(control as Blaise.Layout.Controls.InputControl, numberSlider5);
                    numberSlider5.Watermark = numberSliderControl.WatermarkDefinition;
                    numberSlider5.WatermarkFont = TypesConvert.Convert(numberSliderControl.WatermarkFontName.FontDefinition);
                    layoutControl5 = numberSlider5;
                    break;
                case Blaise.Layout.Controls.ControlKind.IndexControl:
                    var indexControl5 = new IndexControl5();
                    var indexControl = control as Blaise.Layout.Controls.IndexControl;
                    CopyTo(indexControl, indexControl5);
                    indexControl5.RichTextItems = Convert5(indexControl.RichTextItems, indexControl.FontName.FontDefinition, indexControl.HorizontalTextAlignment.TypedValue).ToArray();
                    indexControl5.ScreenReaderTextItems = Convert4(indexControl.ScreenReaderTextItems).ToArray();
                    indexControl5.ToolTipItems = Convert5(indexControl.ToolTipItems, indexControl.ToolTipFontName.FontDefinition, HorizontalAlignment.Left).ToArray();
                    layoutControl5 = indexControl5;
                    break;

                // The three reference-carrying buttons convert their Reference with Convert2 and
                // narrow it with "as". If Convert2 returns a different reference type, Reference
                // becomes null instead of throwing.
                case Blaise.Layout.Controls.ControlKind.LanguageButton:
                    var languageButton5 = new LanguageButton5();
                    var langButtonControl = control as Blaise.Layout.Controls.LanguageButton;
                    CopyTo(langButtonControl, languageButton5);
                    languageButton5.Reference = Convert2(langButtonControl.Reference) as LanguageReference2;
                    layoutControl5 = languageButton5;
                    break;

                case Blaise.Layout.Controls.ControlKind.ParallelButton:
                    var parallelButton5 = new ParallelButton5();
                    var parallelButtonControl = control as Blaise.Layout.Controls.ParallelButton;
                    CopyTo(parallelButtonControl, parallelButton5);
                    parallelButton5.Reference = Convert2(parallelButtonControl.Reference) as ParallelReference2;
                    layoutControl5 = parallelButton5;
                    break;

                case Blaise.Layout.Controls.ControlKind.IndexItemButton:
                    var indexItemButton = new IndexItemButton5();
                    var indexItemButtonControl = control as Blaise.Layout.Controls.IndexItemButton;
                    CopyTo(indexItemButtonControl, indexItemButton);
                    indexItemButton.Reference = Convert2(indexItemButtonControl.Reference) as SectionReference2;
                    layoutControl5 = indexItemButton;
                    break;

                // The message names the unexpected kind. Because the exception leaves every
                // enclosing recursive call, this is the only clue to which control stopped the
                // conversion.
                default:
                    throw new ArgumentException(
                        $"ResponseTransformer.Convert: Unexpected control of kind {control.Kind} in page");
            }

            // The common properties are set after the kind-specific ones, so they overwrite
            // anything CopyTo may have placed in Enabled, ScreenReaderText or ToolTip.
            if (layoutControl5 != null)
            {
                // Enabled comes from the typed value. The screen-reader text is copied as its
                // definition, without conversion.
                layoutControl5.Enabled = control.Enabled.TypedValue;
                layoutControl5.ScreenReaderText = control.ScreenReaderTextDefinition;
                // Without a tooltip definition the ToolTip property is not touched, so it keeps
                // whatever value it already had.
                if (control.ToolTipDefinition != null)
                {
                    // The tooltip is converted with the tooltip font and left alignment, like the
                    // item tooltips of ParallelTabs and IndexControl.
                    layoutControl5.ToolTip = Convert5(control.ToolTipDefinition, control.ToolTipFontName.FontDefinition, HorizontalAlignment.Left);
                }
            }
            // For a grid child or a panel child, the result returns to the outer call, which
            // attaches it to that parent's Children or Child. For the top control, it returns to
            // the caller as the root of the new tree.
            return layoutControl5;
        }
    }
}
