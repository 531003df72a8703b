/*
 * Turns a tree of layout controls into the matching 201603 data-contract objects by walking it
 * recursively. Convert201603 switches on each control's Kind and creates one output type per kind.
 * A CopyTo overload, picked by the static types of its arguments, fills the shared fields, and
 * then the case sets its own kind-specific ones. Containers (grid, panel, table, table row) call
 * Convert201603 on their children, so a whole page converts from one call on its root. After the
 * switch, each produced object gets the same general properties: enabled state, screen reader
 * text, tooltip, custom properties, template name and placeholder name.
 */
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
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
using GroupErrorText = PritaNor.Blaise.Layout.Controls.GroupErrorText;
using GroupSuppressButton = PritaNor.Blaise.Layout.Controls.GroupSuppressButton;
using ImageControl = PritaNor.Blaise.Layout.Controls.ImageControl;
using IndexControl = PritaNor.Blaise.Layout.Controls.IndexControl;
using InputControl = PritaNor.Blaise.Layout.Controls.InputControl;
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
using RouteItemsSuppressButton = PritaNor.Blaise.Layout.Controls.RouteItemsSuppressButton;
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
        /// Returns a new 201603 object for the control and, through recursion, for all of its
        /// descendants. The control's Kind must agree with its runtime type. Each case reads the
        /// input through an 'as' cast, which yields null on a mismatch, and the first member access
        /// on that null then throws NullReferenceException. A null control throws at the switch
        /// itself.
        /// </summary>
        public static BaseControl201603 Convert201603(Blaise.Layout.Controls.BaseControl control)
        {
            // Assigned by exactly one case below; the shared post-processing after the switch
            // works on whatever object the case produced.
            BaseControl201603 result = null;

            switch (control.Kind)
            {
                // A grid is a container: its own layout fields are copied first, and then every
                // child is converted by a recursive call to this same method.
                case Blaise.Layout.Controls.ControlKind.Grid:
                    {
                        var output = new Grid201603();
                        // The typed grid argument makes C# choose the CopyTo overload for grids at
                        // compile time; children are not part of that copy and are built
                        // separately below.
                        CopyTo(control as Layout.Controls.Grid, output);

                        var input = control as Layout.Controls.Grid;

                        var items = new List<BaseControl201603>();

                        // Children are converted depth first in their original order, so the
                        // output array keeps the layout's ordering. Nested grids, panels and
                        // tables inside are handled by the same recursive call.
                        foreach (Blaise.Layout.Controls.BaseControl childControl in input.Children)
                        {
                            var response = Convert201603(childControl);

                            if (response != null)
                            {
                                items.Add(response);
                            }
                        }

                        // ToArray yields an empty array, not null, for a grid with no children, so
                        // consumers of Children can iterate it without a null check.
                        output.Children = items.ToArray();
                        result = output;
                        break;
                    }
                // A panel wraps at most one child, unlike the grid, which holds a collection.
                case Blaise.Layout.Controls.ControlKind.Panel:
                    {
                        var output = new Panel201603();
                        var input = control as Panel;
                        CopyTo(input, output);

                        // Without a child, output.Child is left at whatever Panel201603 starts
                        // with; the recursive call is made only when a child exists.
                        if (input.Child != null)
                        {
                            output.Child = Convert201603(input.Child);
                        }

                        // The corner radius is read as its typed value and passed through
                        // TypesConvert into the data-contract representation.
                        output.CornerRadius = DataConversion.TypesConvert.Convert(input.CornerRadius.TypedValue);

                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.Button:
                    {
                        var output = new Button201603();
                        var input = control as Button;
                        CopyTo(input, output);

                        // The click action is converted together with the ID of the control's Root
                        // and its RootPrefix, so the action converter receives the root's identity
                        // along with the action itself.
                        output.OnClick = DataConversion.ActionDataContractConvert.Convert201603(input.OnClick, input.Root.ID, input.RootPrefix);
                        output.Text = Convert201603(input.Text.TypedValue);
                        output.BorderWidth = Runtime.DataConversion.TypesConvert.Convert(input.BorderWidth.TypedValue);
                        output.CornerRadius = Runtime.DataConversion.TypesConvert.Convert(input.CornerRadius.TypedValue);

                        // In this method only Button and SuppressButton call CopyFont. The
                        // category, special answer and group or page suppress buttons set text and
                        // borders but copy no font here.
                        CopyFont(input, output);

                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.SuppressButton:
                    {
                        // Same text, border width and corner radius as Button, plus a border
                        // colour, but no click action is converted for this kind.
                        var output = new SuppressButton201603();
                        var input = control as SuppressButton;
                        CopyTo(input, output);
                        output.Text = Convert201603(input.Text.TypedValue);
                        output.BorderWidth = Runtime.DataConversion.TypesConvert.Convert(input.BorderWidth.TypedValue);
                        // The border colour goes through the same TypesConvert.Convert route as
                        // the other typed values.
                        output.BorderColor = Runtime.DataConversion.TypesConvert.Convert(input.BorderColor.TypedValue);
                        output.CornerRadius = Runtime.DataConversion.TypesConvert.Convert(input.CornerRadius.TypedValue);

                        CopyFont(input, output);

                        result = output;
                        break;
                    }
                // Category check boxes and radio buttons need nothing beyond what their CopyTo
                // overloads copy, so these cases only create the output and copy.
                case Blaise.Layout.Controls.ControlKind.CategoryCheckBox:
                    {
                        var output = new CategoryCheckBox201603();
                        CopyTo(control as CategoryCheckBox, output);

                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.CategoryRadioButton:
                    {
                        var output = new CategoryRadioButton201603();
                        CopyTo(control as CategoryRadioButton, output);

                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.ClassificationControl:
                    {
                        var output = new ClassificationControl201603();
                        var input = control as ClassificationControl;
                        CopyTo(input, output);
                        // Input controls pass the watermark definition through unchanged, while
                        // the font comes from the font definition behind WatermarkFontName via
                        // TypesConvert. The same pair of lines repeats for each input kind below.
                        output.Watermark = input.WatermarkDefinition;
                        output.WatermarkFont = Runtime.DataConversion.TypesConvert.Convert(input.WatermarkFontName.FontDefinition);

                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.DateControl:
                    {
                        var output = new DateControl201603();
                        var input = control as DateControl;
                        CopyTo(input, output);
                        output.Watermark = input.WatermarkDefinition;
                        output.WatermarkFont = Runtime.DataConversion.TypesConvert.Convert(input.WatermarkFontName.FontDefinition);
                        // Date and time controls also carry an Appearance value, converted the
                        // same way as the other typed enum-like values.
                        output.Appearance = Runtime.DataConversion.TypesConvert.Convert(input.Appearance.TypedValue);

                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.DropDownList:
                    {
                        var output = new DropDownList201603();
                        var input = control as DropDownList;
                        CopyTo(input, output);
                        output.Watermark = input.WatermarkDefinition;
                        output.WatermarkFont = Runtime.DataConversion.TypesConvert.Convert(input.WatermarkFontName.FontDefinition);
                        // The rich text items are converted as a sequence and materialised with
                        // ToArray, so the output holds its own array independent of the input
                        // collection.
                        output.RichTextItems = Convert201603(input.RichTextItems).ToArray();

                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.LookupControl:
                    {
                        var output = new LookupControl201603();
                        var input = control as LookupControl;
                        CopyTo(input, output);
                        output.Watermark = input.WatermarkDefinition;
                        output.WatermarkFont = Runtime.DataConversion.TypesConvert.Convert(input.WatermarkFontName.FontDefinition);

                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.NumberTextBox:
                    {
                        var output = new NumberTextBox201603();
                        var input = control as NumberTextBox;
                        CopyTo(input, output);
                        output.Watermark = input.WatermarkDefinition;
                        output.WatermarkFont = Runtime.DataConversion.TypesConvert.Convert(input.WatermarkFontName.FontDefinition);

                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.StringTextBox:
                    {
                        var output = new StringTextBox201603();
                        var input = control as StringTextBox;
                        CopyTo(input, output);
                        output.Watermark = input.WatermarkDefinition;
                        output.WatermarkFont = Runtime.DataConversion.TypesConvert.Convert(input.WatermarkFontName.FontDefinition);
                        // PasswordChar is copied as its raw typed value, without going through
                        // TypesConvert.
                        output.PasswordChar = input.PasswordChar.TypedValue;

                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.TimeControl:
                    {
                        var output = new TimeControl201603();
                        var input = control as TimeControl;
                        CopyTo(input, output);
                        output.Watermark = input.WatermarkDefinition;
                        output.WatermarkFont = Runtime.DataConversion.TypesConvert.Convert(input.WatermarkFontName.FontDefinition);
                        output.Appearance = Runtime.DataConversion.TypesConvert.Convert(input.Appearance.TypedValue);

                        result = output;
                        break;
                    }
                // Special answer and category buttons copy text, border width and corner radius,
                // but neither a click action nor a border colour nor a font.
                case Blaise.Layout.Controls.ControlKind.SpecialAnswerButton:
                    {
                        var output = new SpecialAnswerButton201603();
                        var input = control as SpecialAnswerButton;
                        CopyTo(input, output);
                        output.Text = Convert201603(input.Text.TypedValue);
                        output.BorderWidth = Runtime.DataConversion.TypesConvert.Convert(input.BorderWidth.TypedValue);
                        output.CornerRadius = Runtime.DataConversion.TypesConvert.Convert(input.CornerRadius.TypedValue);

                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.SpecialAnswerCheckBox:
                    {
                        var output = new SpecialAnswerCheckBox201603();
                        CopyTo(control as SpecialAnswerCheckBox, output);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.SpecialAnswerRadioButton:
                    {
                        var output = new SpecialAnswerRadioButton201603();
                        CopyTo(control as SpecialAnswerRadioButton, output);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.ResponseRadioButton:
                    {
                        // Response radio buttons map to the general ResponseControl201603 rather
                        // than to a radio-specific output type.
                        var output = new ResponseControl201603();
                        CopyTo(control as ResponseRadioButton, output);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.ErrorText:
                    {
                        var output = new ErrorTextControl201603();
                        // ErrorText is the one error kind with its own output type here. The group
                        // and page error texts further down get their own types, and the system
                        // error text falls into the shared text case.
                        var input = control as ErrorText;
                        CopyTo(input, output);
                        output.Text = Convert201603(input.Text.TypedValue);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.CategoryButton:
                    {
                        var output = new CategoryButton201603();
                        var input = control as CategoryButton;
                        CopyTo(input, output);
                        output.Text = Convert201603(input.Text.TypedValue);
                        output.BorderWidth = Runtime.DataConversion.TypesConvert.Convert(input.BorderWidth.TypedValue);
                        output.CornerRadius = Runtime.DataConversion.TypesConvert.Convert(input.CornerRadius.TypedValue);
                        result = output;
                        break;
                    }
                // These eight kinds share one output type and are all read as TextControl, so each
                // must be a TextControl at run time. The output of this case does not record which
                // of the eight kinds it came from.
                case Blaise.Layout.Controls.ControlKind.CategoryText:
                case Blaise.Layout.Controls.ControlKind.DatamodelText:
                case Blaise.Layout.Controls.ControlKind.FieldText:
                case Blaise.Layout.Controls.ControlKind.GroupText:
                case Blaise.Layout.Controls.ControlKind.Label:
                case Blaise.Layout.Controls.ControlKind.PageIndex:
                case Blaise.Layout.Controls.ControlKind.SpecialAnswerText:
                case Blaise.Layout.Controls.ControlKind.SystemErrorText:
                    {
                        var output = new TextControl201603();
                        var input = control as TextControl;
                        CopyTo(input, output);
                        output.Text = Convert201603(input.Text.TypedValue);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.ImageControl:
                    {
                        var output = new ImageControl201603();
                        var input = control as ImageControl;
                        CopyTo(input, output);
                        // Source, URI and Opacity are copied as raw typed values; only Stretch
                        // needs TypesConvert.
                        output.Source = input.Source.TypedValue;
                        output.URI = input.URI.TypedValue;
                        output.Opacity = input.Opacity.TypedValue;
                        output.Stretch = DataConversion.TypesConvert.Convert(input.Stretch.TypedValue);
                        // Image clicks are converted with the same root ID and prefix arguments as
                        // Button.
                        output.OnClick = DataConversion.ActionDataContractConvert.Convert201603(input.OnClick, input.Root.ID, input.RootPrefix);
                        // Pixel sizes are read directly from the input, not through a TypedValue
                        // wrapper like the other properties.
                        output.PixelWidth = input.PixelWidth;
                        output.PixelHeight = input.PixelHeight;
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.Hyperlink:
                    {
                        var output = new HyperLink201603();
                        var input = control as Hyperlink;
                        CopyTo(input, output);
                        output.OnClick = DataConversion.ActionDataContractConvert.Convert201603(input.OnClick, input.Root.ID, input.RootPrefix);
                        output.Text = Convert201603(input.Text.TypedValue);
                        // Hyperlinks convert horizontal and vertical text alignment separately,
                        // each through TypesConvert.
                        output.HorizontalTextAlignment = DataConversion.TypesConvert.Convert(input.HorizontalTextAlignment.TypedValue);
                        output.VerticalTextAlignment = DataConversion.TypesConvert.Convert(input.VerticalTextAlignment.TypedValue);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.LanguageSelector:
                    {
                        // The language selector gets only the fields its CopyTo overload copies.
                        var output = new LanguageSelector201603();
                        var input = control as LanguageSelector;
                        CopyTo(input, output);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.ParallelTabs:
                    {
                        var output = new ParallelTabs201603();
                        var input = control as ParallelTabs;
                        CopyTo(input, output);
                        output.RichTextItems = Convert201603(input.RichTextItems).ToArray();
                        // Screen reader items go through Convert4, while rich text and tooltip
                        // items go through Convert201603. The three arrays are built
                        // independently, so each array's length follows its own input collection.
                        output.ScreenReaderTextItems = Convert4(input.ScreenReaderTextItems).ToArray();
                        output.ToolTipItems = Convert201603(input.ToolTipItems).ToArray();
                        result = output;
                        break;
                    }
                // Ellipse and Line shapes carry only what CopyTo copies; Rectangle additionally
                // converts a corner radius.
                case Blaise.Layout.Controls.ControlKind.Ellipse:
                    {
                        var output = new Ellipse201603();
                        CopyTo(control as Ellipse, output);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.Line:
                    {
                        var output = new Line201603();
                        CopyTo(control as Line, output);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.Rectangle:
                    {
                        var output = new Rectangle201603();
                        var input = control as Rectangle;
                        CopyTo(input, output);
                        output.CornerRadius = Runtime.DataConversion.TypesConvert.Convert(input.CornerRadius.TypedValue);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.EnumerationTextBox:
                    {
                        var output = new EnumerationTextBox201603();
                        var input = control as EnumerationTextBox;
                        // The cast to InputControl picks the input-control overload of CopyTo, so
                        // for this kind only the fields that overload handles are copied before
                        // the watermark is set.
                        CopyTo((InputControl)input, output);
                        output.Watermark = input.WatermarkDefinition;
                        output.WatermarkFont = Runtime.DataConversion.TypesConvert.Convert(input.WatermarkFontName.FontDefinition);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.SetTextBox:
                    {
                        var output = new SetTextBox201603();
                        var input = control as SetTextBox;
                        CopyTo((InputControl)input, output);
                        output.Watermark = input.WatermarkDefinition;
                        output.WatermarkFont = Runtime.DataConversion.TypesConvert.Convert(input.WatermarkFontName.FontDefinition);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.LookupTextBox:
                    {
                        var output = new LookupTextBox201603();
                        var input = control as LookupTextBox;
                        CopyTo((InputControl)input, output);
                        output.Watermark = input.WatermarkDefinition;
                        output.WatermarkFont = Runtime.DataConversion.TypesConvert.Convert(input.WatermarkFontName.FontDefinition);
                        // MaximumResultCount's typed value is read with .Value, so a lookup text
                        // box whose value is unset throws InvalidOperationException here.
                        // ShowHeaders is copied as it is.
                        output.MaximumResultCount = input.MaximumResultCount.TypedValue.Value;
                        output.ShowHeaders = input.ShowHeaders.TypedValue;
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.NumberSlider:
                    {
                        var output = new NumberSlider201603();
                        var input = control as NumberSlider;
                        // The inline 'as InputControl' also selects the input-control overload of
                        // CopyTo. The slider-specific properties are then read from the typed
                        // NumberSlider variable.
                        CopyTo(control as InputControl, output);
                        output.Watermark = input.WatermarkDefinition;
                        output.WatermarkFont = Runtime.DataConversion.TypesConvert.Convert(input.WatermarkFontName.FontDefinition);
                        // The label interval comes from the GetLabelInterval method on the slider
                        // rather than from a property read.
                        output.LabelInterval = input.GetLabelInterval();
                        output.Orientation = DataConversion.TypesConvert.Convert(input.Orientation.TypedValue);
                        output.TickPlacement = DataConversion.TypesConvert.Convert(input.TickPlacement.TypedValue);
                        // As with MaximumResultCount, .Value on an unset TicksPerInterval throws
                        // InvalidOperationException. Thumb and track sizes are copied without
                        // conversion.
                        output.TicksPerInterval = input.TicksPerInterval.TypedValue.Value;
                        output.ThumbSize = input.ThumbSize.TypedValue;
                        output.TrackSize = input.TrackSize.TypedValue;

                        result = output;
                        break;
                    }
                // The index control converts the same three item collections as ParallelTabs,
                // using the same converters.
                case Blaise.Layout.Controls.ControlKind.IndexControl:
                    {
                        var output = new IndexControl201603();
                        var input = control as IndexControl;
                        CopyTo(input, output);
                        output.RichTextItems = Convert201603(input.RichTextItems).ToArray();
                        output.ScreenReaderTextItems = Convert4(input.ScreenReaderTextItems).ToArray();
                        output.ToolTipItems = Convert201603(input.ToolTipItems).ToArray();
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.LanguageButton:
                    {
                        var output = new LanguageButton201603();
                        var input = control as LanguageButton;
                        // Both casts steer CopyTo to the bindable-button overload, so language,
                        // parallel and index item buttons share one copy routine and differ only
                        // in the reference type they keep.
                        CopyTo((BindableButton)input, (BindableButton201603)output);
                        // Convert2 returns a general reference, and the 'as' cast keeps it only
                        // when it is a LanguageReference2. Any other result leaves Reference null
                        // instead of throwing.
                        output.Reference = Convert2(input.Reference) as DataContract.DataEntry.LanguageReference2;
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.ParallelButton:
                    {
                        var output = new ParallelButton201603();
                        var input = control as ParallelButton;
                        CopyTo((BindableButton)input, (BindableButton201603)output);

                        // Same pattern: only a ParallelReference2 result survives the cast.
                        output.Reference = Convert2(input.Reference) as DataContract.DataEntry.ParallelReference2;
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.IndexItemButton:
                    {
                        var output = new IndexItemButton201603();
                        var input = control as IndexItemButton;
                        CopyTo((BindableButton)input, (BindableButton201603)output);
                        // Same pattern: only a SectionReference2 result survives the cast.
                        output.Reference = Convert2(input.Reference) as DataContract.DataEntry.SectionReference2;
                        result = output;
                        break;
                    }
                // Group and page error texts copy their fields and convert their text exactly like
                // ErrorText, but each produces its own output type.
                case Blaise.Layout.Controls.ControlKind.GroupErrorText:
                    {
                        var output = new GroupErrorText201603();
                        var input = control as GroupErrorText;
                        CopyTo(input, output);
                        output.Text = Convert201603(input.Text.TypedValue);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.PageErrorText:
                    {
                        var output = new PageErrorText201603();
                        var input = control as PageErrorText;
                        CopyTo(input, output);
                        output.Text = Convert201603(input.Text.TypedValue);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.GroupSuppressButton:
                    {
                        // Group suppress buttons copy the same text, border and corner values as
                        // SuppressButton, without the font copy.
                        var output = new GroupSuppressButton201603();
                        var input = control as GroupSuppressButton;
                        CopyTo(input, output);
                        output.Text = Convert201603(input.Text.TypedValue);
                        output.BorderWidth = Runtime.DataConversion.TypesConvert.Convert(input.BorderWidth.TypedValue);
                        output.BorderColor = Runtime.DataConversion.TypesConvert.Convert(input.BorderColor.TypedValue);
                        output.CornerRadius = Runtime.DataConversion.TypesConvert.Convert(input.CornerRadius.TypedValue);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.PageSuppressButton:
                    {
                        var output = new PageSuppressButton201603();
                        var input = control as PageSuppressButton;
                        // The casts route the page suppress button through the
                        // RouteItemsSuppressButton overload of CopyTo, which writes through the
                        // IRouteItemsSuppressButtonExplicit interface of the output.
                        CopyTo((RouteItemsSuppressButton)input, (IRouteItemsSuppressButtonExplicit)output);
                        output.Text = Convert201603(input.Text.TypedValue);
                        output.BorderWidth = Runtime.DataConversion.TypesConvert.Convert(input.BorderWidth.TypedValue);
                        output.BorderColor = Runtime.DataConversion.TypesConvert.Convert(input.BorderColor.TypedValue);
                        output.CornerRadius = Runtime.DataConversion.TypesConvert.Convert(input.CornerRadius.TypedValue);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.AudioControl:
                    {
                        var output = new AudioControl201603();
                        var input = control as AudioControl;
                        // Audio and video controls copy only the base-control fields; both casts
                        // force the base overload of CopyTo.
                        CopyTo((Blaise.Layout.Controls.BaseControl)input, (IBaseControlExplicit)output);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.VideoControl:
                    {
                        var output = new VideoControl201603();
                        var input = control as VideoControl;
                        CopyTo((Blaise.Layout.Controls.BaseControl)input, (IBaseControlExplicit)output);
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.TableControl:
                    {
                        var output = new TableControl201603();
                        var input = control as TableControl;
                        CopyTo(input, output);

                        var output_rows = new List<TableRowControl201603>();

                        foreach (Blaise.Layout.Controls.BaseControl childControl in input.Children)
                        {
                            // Only children that convert to TableRowControl201603 are kept. For
                            // example, with two rows and a label as children, all three are
                            // converted, but the label's result fails the 'as' cast, so Children
                            // ends up with just the two rows.
                            var response = Convert201603(childControl) as TableRowControl201603;

                            if (response != null)
                            {
                                output_rows.Add(response);
                            }
                        }

                        output.Children = output_rows.ToArray();
                        result = output;
                        break;
                    }
                case Blaise.Layout.Controls.ControlKind.TableRowControl:
                    {
                        var output = new TableRowControl201603();
                        var input = control as TableRowControl;
                        CopyTo(input, output);

                        var items = new List<BaseControl201603>();

                        // A row accepts any kind of child and keeps every non-null conversion, in
                        // order, unlike the table, which keeps only rows.
                        foreach (Blaise.Layout.Controls.BaseControl childControl in input.Children)
                        {
                            var response = Convert201603(childControl);

                            if (response != null)
                            {
                                items.Add(response);
                            }
                        }

                        output.Children = items.ToArray();
                        result = output;
                        break;
                    }
                default:
                    {
                        // Any kind without a case ends the whole conversion, including for
                        // ancestor containers, with an exception naming the kind. A new
                        // ControlKind therefore needs its own case here.
                        throw new ArgumentException(string.Format("ResponseTransformer.Convert: Unexpected control of kind {0} in page", control.Kind));
                    }
            }

            if (result != null)
            {
                // Shared properties are applied once here instead of in every case. Enabled takes
                // the typed value, and the screen reader text definition is passed through
                // unchanged.
                result.Enabled = control.Enabled.TypedValue;
                result.ScreenReaderText = control.ScreenReaderTextDefinition;

                if (control.ToolTipDefinition != null)
                {
                    // The tooltip is converted only when a definition exists; otherwise ToolTip
                    // keeps its default.
                    result.ToolTip = Convert201603(control.ToolTipDefinition);
                }

                // The tooltip font is converted unconditionally, so ToolTipFontName is read even
                // for controls without a tooltip.
                result.ToolTipFont = Runtime.DataConversion.TypesConvert.Convert(control.ToolTipFontName.FontDefinition);
                // CustomProperties is set to null first, so the output carries custom properties
                // only when ShouldSerializeCustomProperties reports them. Convert2 runs only in
                // that case.
                result.CustomProperties = null;

                if (control.ShouldSerializeCustomProperties())
                {
                    result.CustomProperties = Runtime.DataConversion.TypesConvert.Convert2(control.CustomProperties);
                }

                if (control.TemplateTarget != null)
                {
                    // TemplateTarget is nullable and is stored by name via Enum.GetName. That call
                    // returns null for a value with no defined member, so TemplateTargetName can
                    // be null even when a target is set.
                    result.TemplateTargetName = Enum.GetName(typeof(PritaNor.Blaise.Layout.Shared.TemplateTarget), control.TemplateTarget.Value);
                }

                if (control.PlaceHolderKind != null)
                {
                    // The placeholder kind is stored by name from the aliased layout ControlKind
                    // enum; for example, a placeholder kind of Label gives the string "Label".
                    result.PlaceholderKindName = Enum.GetName(typeof(ControlKind), control.PlaceHolderKind.Value);
                }
            }

            // Every case either assigns a new object or throws, so for each supported kind the
            // caller receives a fully populated object.
            return result;
        }
    }
}
