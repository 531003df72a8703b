/*
 * Turns layout-model controls into DataEntry2 data-contract objects for a response, along with
 * their string items and rich text items. Convert2 switches on the control's Kind and creates the
 * matching contract type. It fills the shared properties through a CopyTo overload, then adds the
 * properties that only that kind carries, using TypesConvert.Convert and
 * ActionDataContractConvert.Convert2 for typed values and click actions. Grid children and a
 * Panel's child go back through Convert2, so a whole control tree is converted depth first.
 * Enabled is set last for every kind, and any kind without a case throws. The Convert4 and
 * Convert201606 helpers map list items field by field into new contract objects.
 */
namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using PritaNor.Blaise.Instrument.Settings;
  using PritaNor.Blaise.Meta.ModelInfo;
  using PritaNor.Blaise.Runtime.DataContract.Layout;
  using PritaNor.Blaise.Runtime.Services.Shared;

  using HorizontalAlignment = PritaNor.Blaise.Layout.Types.HorizontalAlignment;

  using PritaNor.Blaise.Layout.Controls;
  using PritaNor.Blaise.Layout.Types;
  using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
  using PritaNor.Blaise.Runtime.DataContract.Data;
  using PritaNor.Blaise.Runtime.DataConversion;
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
  using Grid = PritaNor.Blaise.Layout.Controls.Grid;
  using ImageControl = PritaNor.Blaise.Layout.Controls.ImageControl;
  using InputControl = PritaNor.Blaise.Layout.Controls.InputControl;
  using LanguageSelector = PritaNor.Blaise.Layout.Controls.LanguageSelector;
  using Line = PritaNor.Blaise.Layout.Controls.Line;
  using LookupControl = PritaNor.Blaise.Layout.Controls.LookupControl;
  using NumberTextBox = PritaNor.Blaise.Layout.Controls.NumberTextBox;
  using Panel = PritaNor.Blaise.Layout.Controls.Panel;
  using ParallelTabs = PritaNor.Blaise.Layout.Controls.ParallelTabs;
  using Rectangle = PritaNor.Blaise.Layout.Controls.Rectangle;
  using SpecialAnswerButton = PritaNor.Blaise.Layout.Controls.SpecialAnswerButton;
  using SpecialAnswerCheckBox = PritaNor.Blaise.Layout.Controls.SpecialAnswerCheckBox;
  using SpecialAnswerRadioButton = PritaNor.Blaise.Layout.Controls.SpecialAnswerRadioButton;
  using StringTextBox = PritaNor.Blaise.Layout.Controls.StringTextBox;
  using SuppressButton = PritaNor.Blaise.Layout.Controls.SuppressButton;
  using TextControl = PritaNor.Blaise.Layout.Controls.TextControl;
  using TimeControl = PritaNor.Blaise.Layout.Controls.TimeControl;

  public static partial class ResponseTransformer
        {

            /// <summary>
            /// Entry point for one control and, through Grid and Panel, for all of its descendants.
            /// The result is a new contract object, so later changes to it do not touch the layout
            /// control. Callers must pass a non-null control, because its Kind is read before
            /// anything else.
            /// </summary>
            public static BaseControl2 Convert2(BaseControl control)
            {
                // Exactly one case below assigns this. The default case throws instead, so the
                // method never reaches the end of the switch without a chosen case.
                BaseControl2 controlDataContract = null;

                // Dispatch uses the Kind value, not the runtime type. Each case then casts with
                // "as", which yields null when the instance is not of that type, so a control's
                // Kind must agree with its class.
                switch (control.Kind)
                {
                    // A grid is converted depth first: its own properties first, then each child
                    // through a recursive call. A grid nested three levels deep therefore costs
                    // three nested Convert2 frames.
                    case ControlKind.Grid:
                        Grid2 gridDataContract = new Grid2();
                        CopyTo(control as Grid, gridDataContract);
                        Grid grid = control as Grid;

                        // Children are collected in their original order, and any null result is
                        // left out. This is why the contract's Children array can be shorter than
                        // grid.Children but never longer.
                        List<BaseControl2> childrenDataContracts = new List<BaseControl2>();
                        foreach (var child in grid.Children)
                        {
                            var childDataContract = Convert2(child);
                            if (childDataContract != null)
                            {
                                childrenDataContracts.Add(childDataContract);
                            }
                        }
                        // The array is built only after every child has been converted, so a child
                        // that throws leaves this grid without a Children value at all.
                        gridDataContract.Children = childrenDataContracts.ToArray();

                        controlDataContract = gridDataContract;
                        break;
                    // A panel holds at most one child, unlike a grid's list.
                    case ControlKind.Panel:
                        Panel2 panelDataContract = new Panel2();
                        Panel panel = control as Panel;
                        CopyTo(panel, panelDataContract);
                        // With no child, Child on the contract keeps its default, and no recursive
                        // call is made.
                        if (panel.Child != null)
                        {
                            panelDataContract.Child = Convert2(panel.Child);
                        }
                        // Corner radius is read from its typed value and converted to the
                        // contract's own type; the same pattern is used for border width wherever
                        // a case copies it.
                        panelDataContract.CornerRadius = TypesConvert.Convert(panel.CornerRadius.TypedValue);
                        controlDataContract = panelDataContract;
                        break;
                    // A plain button carries a click action, text, border width and corner radius.
                    // It is the fullest of the button-like cases.
                    case ControlKind.Button:
                        Button2 button2DataContract = new Button2();
                        Button button2 = control as Button;
                        CopyTo(button2, button2DataContract);
                        // The action is converted together with the control's root ID and
                        // RootPrefix, so the same action definition can produce different contract
                        // actions under different roots.
                        button2DataContract.OnClick = ActionDataContractConvert.Convert2(button2.OnClick, button2.Root.ID, button2.RootPrefix);
                        // Every text conversion in this method passes HorizontalAlignment.Left as
                        // the alignment argument. Only Hyperlink sends an alignment of its own, as
                        // a separate property.
                        button2DataContract.Text = Convert2(button2.Text.TypedValue, HorizontalAlignment.Left);
                        button2DataContract.BorderWidth = TypesConvert.Convert(button2.BorderWidth.TypedValue);
                        button2DataContract.CornerRadius = TypesConvert.Convert(button2.CornerRadius.TypedValue);
                        controlDataContract = button2DataContract;
                        break;
                    // A suppress button gets text and corner radius but no border width and no
                    // click action, unlike Button.
                    case ControlKind.SuppressButton:
                        SuppressButton suppressButton = control as SuppressButton;
                        SuppressButton2 suppressButtonDataContract = new SuppressButton2();
                        CopyTo(suppressButton, suppressButtonDataContract);
                        suppressButtonDataContract.Text = Convert2(suppressButton.Text.TypedValue, HorizontalAlignment.Left);
                        suppressButtonDataContract.CornerRadius = TypesConvert.Convert(suppressButton.CornerRadius.TypedValue);
                        controlDataContract = suppressButtonDataContract;
                        break;
                    // Category check boxes and radio buttons need nothing beyond what CopyTo
                    // supplies.
                    case ControlKind.CategoryCheckBox:
                        CategoryCheckBox categoryCheckBox = control as CategoryCheckBox;
                        CategoryCheckBox2 categoryCheckBoxDataContract = new CategoryCheckBox2();
                        CopyTo(categoryCheckBox, categoryCheckBoxDataContract);
                        controlDataContract = categoryCheckBoxDataContract;
                        break;
                    case ControlKind.CategoryRadioButton:
                        CategoryRadioButton categoryRadioButton = control as CategoryRadioButton;
                        CategoryRadioButton2 categoryRadioButtonDataContract = new CategoryRadioButton2();
                        CopyTo(categoryRadioButton, categoryRadioButtonDataContract);
                        controlDataContract = categoryRadioButtonDataContract;
                        break;
                    // This case and the other input controls below, for date, drop-down list,
                    // lookup, number, string, time, enumeration, set and lookup text boxes, share
                    // one pattern. The watermark definition is copied as is, and the watermark
                    // font is converted from the FontDefinition found under its font name.
                    case ControlKind.ClassificationControl:
                        ClassificationControl classificationControl = control as ClassificationControl;
                        ClassificationControl2 classificationControlDataContract = new ClassificationControl2();
                        CopyTo(classificationControl, classificationControlDataContract);
                        classificationControlDataContract.Watermark = classificationControl.WatermarkDefinition;
                        classificationControlDataContract.WatermarkFont = TypesConvert.Convert(classificationControl.WatermarkFontName.FontDefinition);
                        controlDataContract = classificationControlDataContract;
                        break;
                    case ControlKind.DateControl:
                        DateControl dateControl = control as DateControl;
                        DateControl2 dateControlDataContract = new DateControl2();
                        CopyTo(dateControl, dateControlDataContract);
                        dateControlDataContract.Watermark = dateControl.WatermarkDefinition;
                        dateControlDataContract.WatermarkFont = TypesConvert.Convert(dateControl.WatermarkFontName.FontDefinition);
                        controlDataContract = dateControlDataContract;
                        break;
                    case ControlKind.DropDownList:
                        DropDownList dropDownList = control as DropDownList;
                        DropDownList2 dropDownListDataContract = new DropDownList2();
                        CopyTo(dropDownList, dropDownListDataContract);
                        dropDownListDataContract.Watermark = dropDownList.WatermarkDefinition;
                        dropDownListDataContract.WatermarkFont = TypesConvert.Convert(dropDownList.WatermarkFontName.FontDefinition);
                        // The rich text items go through the Convert2 overload for item lists, and
                        // the result is turned into an array. The ParallelTabs and IndexControl
                        // cases handle their RichTextItems the same way.
                        dropDownListDataContract.RichTextItems = Convert2(dropDownList.RichTextItems).ToArray();
                        controlDataContract = dropDownListDataContract;
                        break;
                    case ControlKind.LookupControl:
                        LookupControl lookupControl = control as LookupControl;
                        LookupControl2 lookupControlDataContract = new LookupControl2();
                        CopyTo(lookupControl, lookupControlDataContract);
                        lookupControlDataContract.Watermark = lookupControl.WatermarkDefinition;
                        lookupControlDataContract.WatermarkFont = TypesConvert.Convert(lookupControl.WatermarkFontName.FontDefinition);
                        controlDataContract = lookupControlDataContract;
                        break;
                    case ControlKind.NumberTextBox:
                        NumberTextBox numberTextBox = control as NumberTextBox;
                        NumberTextBox2 numberTextBoxDataContract = new NumberTextBox2();
                        CopyTo(numberTextBox, numberTextBoxDataContract);
                        numberTextBoxDataContract.Watermark = numberTextBox.WatermarkDefinition;
                        numberTextBoxDataContract.WatermarkFont = TypesConvert.Convert(numberTextBox.WatermarkFontName.FontDefinition);
                        controlDataContract = numberTextBoxDataContract;
                        break;
                    case ControlKind.StringTextBox:
                        StringTextBox stringTextBox = control as StringTextBox;
                        StringTextBox2 stringTextBoxDataContract = new StringTextBox2();
                        CopyTo(stringTextBox, stringTextBoxDataContract);
                        stringTextBoxDataContract.Watermark = stringTextBox.WatermarkDefinition;
                        stringTextBoxDataContract.WatermarkFont = TypesConvert.Convert(stringTextBox.WatermarkFontName.FontDefinition);
                        controlDataContract = stringTextBoxDataContract;
                        break;
                    case ControlKind.TimeControl:
                        TimeControl timeControl = control as TimeControl;
                        TimeControl2 timeControlDataContract = new TimeControl2();
                        CopyTo(timeControl, timeControlDataContract);
                        timeControlDataContract.Watermark = timeControl.WatermarkDefinition;
                        timeControlDataContract.WatermarkFont = TypesConvert.Convert(timeControl.WatermarkFontName.FontDefinition);
                        controlDataContract = timeControlDataContract;
                        break;
                    // A special answer button copies text, border width and corner radius like
                    // Button, but has no click action.
                    case ControlKind.SpecialAnswerButton:
                        SpecialAnswerButton specialAnswerButton = control as SpecialAnswerButton;
                        SpecialAnswerButton2 specialAnswerButtonDataContract = new SpecialAnswerButton2();
                        CopyTo(specialAnswerButton, specialAnswerButtonDataContract);
                        specialAnswerButtonDataContract.Text = Convert2(specialAnswerButton.Text.TypedValue, HorizontalAlignment.Left);
                        specialAnswerButtonDataContract.BorderWidth = TypesConvert.Convert(specialAnswerButton.BorderWidth.TypedValue);
                        specialAnswerButtonDataContract.CornerRadius = TypesConvert.Convert(specialAnswerButton.CornerRadius.TypedValue);
                        controlDataContract = specialAnswerButtonDataContract;
                        break;
                    case ControlKind.SpecialAnswerCheckBox:
                        SpecialAnswerCheckBox specialAnswerCheckBox = control as SpecialAnswerCheckBox;
                        SpecialAnswerCheckBox2 specialAnswerCheckBoxDataContract = new SpecialAnswerCheckBox2();
                        CopyTo(specialAnswerCheckBox, specialAnswerCheckBoxDataContract);
                        controlDataContract = specialAnswerCheckBoxDataContract;
                        break;
                    // Like the category radio button, this needs only the shared properties.
                    case ControlKind.SpecialAnswerRadioButton:
                        SpecialAnswerRadioButton specialAnswerRadioButton = control as SpecialAnswerRadioButton;
                        SpecialAnswerRadioButton2 specialAnswerRadioButtonDataContract = new SpecialAnswerRadioButton2();
                        CopyTo(specialAnswerRadioButton, specialAnswerRadioButtonDataContract);
                        controlDataContract = specialAnswerRadioButtonDataContract;
                        break;
                    // A response radio button has no dedicated contract type here; it maps to the
                    // general ResponseControl2.
                    case ControlKind.ResponseRadioButton:
                        ResponseRadioButton responseRadioButton = control as ResponseRadioButton;
                        ResponseControl2 responseRadioButtonDataContract = new ResponseControl2();
                        CopyTo(responseRadioButton, responseRadioButtonDataContract);
                        controlDataContract = responseRadioButtonDataContract;
                        break;
                    // Error text has its own contract type, but its text is converted exactly as
                    // in the text-control cases.
                    case ControlKind.ErrorText:
                        ErrorText errorText = control as ErrorText;
                        ErrorTextControl2 errorTextDataContract = new ErrorTextControl2();
                        CopyTo(errorText, errorTextDataContract);
                        errorTextDataContract.Text = Convert2(errorText.Text.TypedValue, HorizontalAlignment.Left);
                        controlDataContract = errorTextDataContract;
                        break;
                    // A category button carries the same three visual properties as
                    // SpecialAnswerButton.
                    case ControlKind.CategoryButton:
                        CategoryButton categoryButton = control as CategoryButton;
                        CategoryButton2 categoryButtonDataContract = new CategoryButton2();
                        CopyTo(categoryButton, categoryButtonDataContract);
                        categoryButtonDataContract.Text = Convert2(categoryButton.Text.TypedValue, HorizontalAlignment.Left);
                        categoryButtonDataContract.BorderWidth = TypesConvert.Convert(categoryButton.BorderWidth.TypedValue);
                        categoryButtonDataContract.CornerRadius = TypesConvert.Convert(categoryButton.CornerRadius.TypedValue);
                        controlDataContract = categoryButtonDataContract;
                        break;
                    // These eight kinds all map to TextControl2. Each instance must therefore be a
                    // TextControl or a subclass of it, or the cast yields null.
                    case ControlKind.DatamodelText:
                    case ControlKind.FieldText:
                    case ControlKind.GroupText:
                    case ControlKind.PageIndex:
                    case ControlKind.SystemErrorText:
                    case ControlKind.Label:
                    case ControlKind.SpecialAnswerText:
                    case ControlKind.CategoryText:
                        TextControl textControl = control as TextControl;
                        TextControl2 textControlDataContract = new TextControl2();
                        CopyTo(textControl, textControlDataContract);
                        textControlDataContract.Text = Convert2(textControl.Text.TypedValue, HorizontalAlignment.Left);
                        controlDataContract = textControlDataContract;
                        break;
                    // An image's Source, URI and Opacity are copied as their raw typed values.
                    // Only Stretch needs type conversion, and OnClick is resolved against the root
                    // as for Button.
                    case ControlKind.ImageControl:
                        ImageControl imageControl = control as ImageControl;
                        ImageControl2 imageControlDataContract = new ImageControl2();
                        CopyTo(imageControl, imageControlDataContract);
                        imageControlDataContract.Source = imageControl.Source.TypedValue;
                        imageControlDataContract.URI = imageControl.URI.TypedValue;
                        imageControlDataContract.Opacity = imageControl.Opacity.TypedValue;
                        imageControlDataContract.Stretch = TypesConvert.Convert(imageControl.Stretch.TypedValue);
                        imageControlDataContract.OnClick = ActionDataContractConvert.Convert2(imageControl.OnClick, imageControl.Root.ID, imageControl.RootPrefix);
                        controlDataContract = imageControlDataContract;
                        break;
                    // The only case that copies a horizontal text alignment. Its text is still
                    // converted with Left, and the real alignment travels in
                    // HorizontalTextAlignment.
                    case ControlKind.Hyperlink:
                        Hyperlink hyperlink = control as Hyperlink;
                        HyperLink2 hyperlinkDataContract = new HyperLink2();
                        CopyTo(hyperlink, hyperlinkDataContract);
                        hyperlinkDataContract.OnClick = ActionDataContractConvert.Convert2(hyperlink.OnClick, hyperlink.Root.ID, hyperlink.RootPrefix);
                        hyperlinkDataContract.Text = Convert2(hyperlink.Text.TypedValue, HorizontalAlignment.Left);
                        hyperlinkDataContract.HorizontalTextAlignment = TypesConvert.Convert(hyperlink.HorizontalTextAlignment.TypedValue);
                        controlDataContract = hyperlinkDataContract;
                        break;
                    // A language selector carries only the shared properties.
                    case ControlKind.LanguageSelector:
                        LanguageSelector languageSelector = control as LanguageSelector;
                        LanguageSelector2 languageSelectorDataContract = new LanguageSelector2();
                        CopyTo(languageSelector, languageSelectorDataContract);
                        controlDataContract = languageSelectorDataContract;
                        break;
                    case ControlKind.ParallelTabs:
                        ParallelTabs parallelTabs = control as ParallelTabs;
                        ParallelTabs2 parallelTabsDataContract = new ParallelTabs2();
                        CopyTo(parallelTabs, parallelTabsDataContract);
                        parallelTabsDataContract.RichTextItems = Convert2(parallelTabs.RichTextItems).ToArray();
                        controlDataContract = parallelTabsDataContract;
                        break;
                    // Ellipse and Line copy only shared properties. Rectangle, below, adds a
                    // corner radius.
                    case ControlKind.Ellipse:
                        Ellipse ellipse = control as Ellipse;
                        Ellipse2 ellipseDataContract = new Ellipse2();
                        CopyTo(ellipse, ellipseDataContract);
                        controlDataContract = ellipseDataContract;
                        break;
                    case ControlKind.Line:
                        Line line = control as Line;
                        Line2 lineDataContract = new Line2();
                        CopyTo(line, lineDataContract);

                        controlDataContract = lineDataContract;
                        break;
                    case ControlKind.Rectangle:
                        Rectangle rectangle = control as Rectangle;
                        Rectangle2 rectangleDataContract = new Rectangle2();
                        CopyTo(rectangle, rectangleDataContract);
                        rectangleDataContract.CornerRadius = TypesConvert.Convert(rectangle.CornerRadius.TypedValue);
                        controlDataContract = rectangleDataContract;
                        break;
                    // Full names are written out here and in the next cases because both the
                    // layout namespace and the contract namespace are imported and both declare a
                    // type of this name. A bare name would be ambiguous.
                    case ControlKind.EnumerationTextBox:
                        var enumerationTextBox = control as PritaNor.Blaise.Layout.Controls.EnumerationTextBox;
                        var enumerationTextBoxDataContract = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.EnumerationTextBox();
                        CopyTo(enumerationTextBox, enumerationTextBoxDataContract);
                        enumerationTextBoxDataContract.Watermark = enumerationTextBox.WatermarkDefinition;
                        enumerationTextBoxDataContract.WatermarkFont = TypesConvert.Convert(enumerationTextBox.WatermarkFontName.FontDefinition);
                        controlDataContract = enumerationTextBoxDataContract;
                        break;
                    case ControlKind.SetTextBox:
                        var setTextBox = control as PritaNor.Blaise.Layout.Controls.SetTextBox;
                        var setTextBoxDataContract = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.SetTextBox();
                        CopyTo(setTextBox, setTextBoxDataContract);
                        setTextBoxDataContract.Watermark = setTextBox.WatermarkDefinition;
                        setTextBoxDataContract.WatermarkFont = TypesConvert.Convert(setTextBox.WatermarkFontName.FontDefinition);
                        controlDataContract = setTextBoxDataContract;
                        break;
                    case ControlKind.LookupTextBox:
                        var lookupTextBox = control as PritaNor.Blaise.Layout.Controls.LookupTextBox;
                        var lookupTextBoxDataContract = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.LookupTextBox();
                        CopyTo(lookupTextBox, lookupTextBoxDataContract);
                        lookupTextBoxDataContract.Watermark = lookupTextBox.WatermarkDefinition;
                        lookupTextBoxDataContract.WatermarkFont = TypesConvert.Convert(lookupTextBox.WatermarkFontName.FontDefinition);
                        controlDataContract = lookupTextBoxDataContract;
                        break;
                    // The slider is cast to the InputControl base type, not to a slider type, so
                    // any InputControl marked with this kind converts. Only members known to
                    // InputControl reach CopyTo.
                    case ControlKind.NumberSlider:
                        var numberSlider = control as InputControl;
                        var numberSliderDataContract = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.NumberSlider();
                        CopyTo(numberSlider, numberSliderDataContract);
                        controlDataContract = numberSliderDataContract;
                        break;
                    // The contract object is created before the cast here. The order has no
                    // effect, since neither step depends on the other.
                    case ControlKind.IndexControl:
                        var indexControlDataContract = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IndexControl();
                        var indexControl = control as PritaNor.Blaise.Layout.Controls.IndexControl;
                        CopyTo(indexControl, indexControlDataContract);
                        indexControlDataContract.RichTextItems = Convert2(indexControl.RichTextItems).ToArray();
                        controlDataContract = indexControlDataContract;
                        break;
                    // Any ControlKind without a case ends here, including new kinds, which need
                    // their own case to be converted. The message names the offending kind, and
                    // nothing is returned.
                    default:
                        throw new ArgumentException(
                            string.Format(
                                "ResponseTransformer.Convert: Unexpected control of kind {0} in page", control.Kind));
                }
                
                // Enabled is written once here instead of in each case, so every converted kind
                // gets it after CopyTo and the case-specific assignments have run.
                if (controlDataContract != null)
                {
                    controlDataContract.Enabled = control.Enabled.TypedValue;
                }
                return controlDataContract;
            }

            /// <summary>
            /// Converts single Item to response
            /// </summary>
            /// <param name="item">
            /// Item
            /// </param>
            /// <returns>
            /// The <see cref="PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.StringItem"/>.
            /// </returns>
            internal static PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.StringItem Convert4(PritaNor.Blaise.Layout.Controls.StringItem item)
            {
                // Only Name and Text are copied into a new contract item, so the response does not
                // share the layout item instance.
                return new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.StringItem() { Name = item.Name, Text = item.Text };
            }

            /// <summary>
            /// Converts the item list for particular control to response.
            /// </summary>
            /// <param name="items">
            /// Item list
            /// </param>
            /// <returns>
            /// The Item list converted to response
            /// </returns>
            internal static List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.StringItem> Convert4(List<PritaNor.Blaise.Layout.Controls.StringItem> items)
            {
                // Items are converted in order, one to one, so an empty list gives an empty list
                // and a list of three items gives three. A null list throws on enumeration.
                var result = new List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.StringItem>();
                foreach (PritaNor.Blaise.Layout.Controls.StringItem item in items)
                {
                    // Each element goes to the single-item overload, which overload resolution
                    // picks by the element's layout StringItem type.
                    result.Add((Convert4(item)));
                }
                return result;
            }

            /// <summary>
            /// Converts a single rich text item to its 201606 response.
            /// </summary>
            /// <param name="item">
            /// Item
            /// </param>
            /// <returns>
            /// The <see cref="RichTextItem201606"/>.
            /// </returns>
            internal static RichTextItem201606 Convert201606(PritaNor.Blaise.Layout.Controls.RichTextItem item)
            {
                // Name is copied directly. The rich text goes to the Convert201606 overload that
                // matches the type of item.RichText, which produces the text value of the new
                // RichTextItem201606.
                return new RichTextItem201606
                           {
                               Name = item.Name,
                               Text = Convert201606(item.RichText)
                           };
            }
        }
    }
