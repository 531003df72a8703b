/*
 * Converts a layout-side control tree into the matching DataEntry2 "8" data contract objects, with
 * one contract object per layout control. Convert8 switches on the control's Kind and creates the
 * contract type for that kind. A CopyTo overload then fills the fields of the layout base type,
 * and the case body sets the kind-specific fields. Grid and Panel call Convert8 again on their
 * children, so one call converts a whole page subtree. After the switch every result receives the
 * same common properties: enabled state, screen reader text, tooltip, custom properties, and
 * template and placeholder names. A kind with no case stops the conversion with an
 * ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public static partial class ResponseTransformer
    {
        /// <summary>
        /// Returns a new contract object for the given layout control and, for containers, for
        /// everything below it. The control must not be null, because its Kind is read first. Its
        /// runtime type must also match its Kind: each case uses an "as" cast, so a mismatch gives
        /// null, and the first member read on that null throws NullReferenceException. Example: a
        /// Panel whose Child is a Grid holding a Label and a Button becomes a Panel8. Its Child is
        /// a Grid8 whose Children are a TextControl8 and a Button8.
        /// </summary>
        public static BaseControl8 Convert8(PritaNor.Blaise.Layout.Controls.BaseControl control)
        {
            // Each case below assigns this, and the default case throws instead, so the
            // common-property block after the switch only handles results built inside the switch.
            BaseControl8 transform = null;

            // The kind decides both which contract type is created and which layout type the
            // control is cast to. A ControlKind value without a case here makes the conversion
            // fail in the default branch.
            var controlKind = control.Kind;
            switch (controlKind)
            {
                // Grid is a container. Its own fields are copied first, and then each layout child
                // is converted by a recursive call, so the nesting of the layout is mirrored in
                // the contract tree. Each nesting level adds one call level.
                case PritaNor.Blaise.Layout.Controls.ControlKind.Grid:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.Grid8 grid = new Grid8();
                        // CopyTo receives the result of the "as" cast directly; the same cast is
                        // repeated on the next line to reach Children.
                        CopyTo(control as PritaNor.Blaise.Layout.Controls.Grid, grid);

                        var gridLayout = control as PritaNor.Blaise.Layout.Controls.Grid;

                        // Children are gathered in a list in layout order and turned into an array
                        // only after all of them are converted, so Grid8.Children keeps the
                        // layout's child order. A child result that comes back null is left out,
                        // which shortens the array rather than leaving a gap.
                        var children = new List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.BaseControl8>();
                        foreach (var child in gridLayout.Children)
                        {
                            var transformedChild = ResponseTransformer.Convert8(child);
                            if (transformedChild != null)
                            {
                                children.Add(transformedChild);
                            }
                        }
                        // This assignment replaces whatever Children the Grid8 held after CopyTo,
                        // so the converted children are the only ones the contract carries.
                        grid.Children = children.ToArray();

                        transform = grid;
                        break;
                    }
                // Panel is the second container kind; unlike Grid it holds a single child rather
                // than a collection.
                case PritaNor.Blaise.Layout.Controls.ControlKind.Panel:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.Panel8 panel = new Panel8();
                        var panelLayout = control as PritaNor.Blaise.Layout.Controls.Panel;
                        CopyTo(panelLayout, panel);

                        // When Child is null the recursive call is skipped, and panel.Child keeps
                        // the value it had after construction and CopyTo.
                        if (panelLayout.Child != null)
                        {
                            panel.Child = ResponseTransformer.Convert8(panelLayout.Child);
                        }

                        // CornerRadius arrives as a layout typed value and is mapped to the
                        // contract's own type by a TypesConvert.Convert overload. The same pattern
                        // is used below for border widths, colors, alignments, appearance,
                        // stretch, orientation and tick placement.
                        panel.CornerRadius = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(panelLayout.CornerRadius.TypedValue);

                        transform = panel;
                        break;
                    }

                // Buttons carry an action. OnClick is converted together with the ID of the
                // control's Root and its RootPrefix, so the resulting action contract is tied to
                // the root the button belongs to. The explicit casts to BaseControl make both
                // reads use the members as declared on BaseControl. Root must be non-null, since
                // its ID is read.
                case PritaNor.Blaise.Layout.Controls.ControlKind.Button:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.Button8 dataContractAnswer = new Button8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.Button;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.OnClick = PritaNor.Blaise.Runtime.DataConversion.ActionDataContractConvert.Convert6(layoutControl.OnClick, ((PritaNor.Blaise.Layout.Controls.BaseControl)layoutControl).Root.ID,
                                                                                                  ((PritaNor.Blaise.Layout.Controls.BaseControl)layoutControl).RootPrefix);
                        // Text is converted by another Convert8 overload that takes the text's
                        // typed value, not by a recursive call to this method. Every Text property
                        // in this switch uses the same call shape.
                        dataContractAnswer.Text = Convert8(layoutControl.Text.TypedValue);
                        dataContractAnswer.BorderWidth = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.BorderWidth.TypedValue);
                        dataContractAnswer.CornerRadius = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.CornerRadius.TypedValue);

                        // CopyFont runs after the other assignments. Among the button-like kinds
                        // in this switch, only Button and SuppressButton get their font copied
                        // this way.
                        CopyFont(layoutControl, dataContractAnswer);

                        transform = dataContractAnswer;
                        break;
                    }

                // SuppressButton differs from Button in two ways: it has no OnClick conversion,
                // and it also carries a BorderColor.
                case PritaNor.Blaise.Layout.Controls.ControlKind.SuppressButton:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.SuppressButton8 dataContractAnswer = new SuppressButton8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.SuppressButton;
                        CopyTo(layoutControl, dataContractAnswer);

                        dataContractAnswer.Text = Convert8(layoutControl.Text.TypedValue);
                        dataContractAnswer.BorderWidth = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.BorderWidth.TypedValue);
                        dataContractAnswer.BorderColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.BorderColor.TypedValue);
                        dataContractAnswer.CornerRadius = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.CornerRadius.TypedValue);

                        CopyFont(layoutControl, dataContractAnswer);

                        transform = dataContractAnswer;
                        break;
                    }
                // Category check boxes and radio buttons need nothing beyond what their CopyTo
                // overload fills and the common properties set after the switch.
                case PritaNor.Blaise.Layout.Controls.ControlKind.CategoryCheckBox:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.CategoryCheckBox8 dataContractAnswer = new CategoryCheckBox8();
                        CopyTo(control as PritaNor.Blaise.Layout.Controls.CategoryCheckBox, dataContractAnswer);
                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.CategoryRadioButton:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.CategoryRadioButton8 dataContractAnswer =
                            new CategoryRadioButton8();
                        CopyTo(control as PritaNor.Blaise.Layout.Controls.CategoryRadioButton, dataContractAnswer);
                        transform = dataContractAnswer;
                        break;
                    }
                // The input controls from here on share one pattern. CopyTo fills the input
                // fields, and Watermark is taken as the layout's WatermarkDefinition.
                // WatermarkFont is converted from the FontDefinition of WatermarkFontName, which
                // must therefore be non-null.
                case PritaNor.Blaise.Layout.Controls.ControlKind.ClassificationControl:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ClassificationControl8 dataContractAnswer = new ClassificationControl8();

                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.ClassificationControl;

                        CopyTo(layoutControl, dataContractAnswer);

                        dataContractAnswer.Watermark = layoutControl.WatermarkDefinition;
                        dataContractAnswer.WatermarkFont = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.WatermarkFontName.FontDefinition);

                        transform = dataContractAnswer;
                        break;
                    }
                // Date controls, and time controls further down, also carry an Appearance value
                // converted from its typed value.
                case PritaNor.Blaise.Layout.Controls.ControlKind.DateControl:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.DateControl8 dataContractAnswer = new DateControl8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.DateControl;

                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.Watermark = layoutControl.WatermarkDefinition;
                        dataContractAnswer.WatermarkFont = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.WatermarkFontName.FontDefinition);
                        dataContractAnswer.Appearance = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.Appearance.TypedValue);
                        transform = dataContractAnswer;
                        break;
                    }
                // The drop-down's RichTextItems come from a Convert8 overload over the layout's
                // item collection. ToArray turns that sequence into an array, so it is enumerated
                // once, here.
                case PritaNor.Blaise.Layout.Controls.ControlKind.DropDownList:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.DropDownList8 dataContractAnswer = new DropDownList8();

                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.DropDownList;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.Watermark = layoutControl.WatermarkDefinition;
                        dataContractAnswer.WatermarkFont = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.WatermarkFontName.FontDefinition);
                        dataContractAnswer.RichTextItems = Convert8(layoutControl.RichTextItems).ToArray();

                        transform = dataContractAnswer;
                        break;
                    }
                // LookupControl and NumberTextBox follow the input pattern with no further fields.
                case PritaNor.Blaise.Layout.Controls.ControlKind.LookupControl:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.LookupControl8 dataContractAnswer = new LookupControl8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.LookupControl;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.Watermark = layoutControl.WatermarkDefinition;
                        dataContractAnswer.WatermarkFont = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.WatermarkFontName.FontDefinition);
                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.NumberTextBox:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.NumberTextBox8 dataContractAnswer = new NumberTextBox8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.NumberTextBox;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.Watermark = layoutControl.WatermarkDefinition;
                        dataContractAnswer.WatermarkFont = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.WatermarkFontName.FontDefinition);

                        transform = dataContractAnswer;
                        break;
                    }
                // StringTextBox also passes PasswordChar through as its typed value, with no
                // conversion.
                case PritaNor.Blaise.Layout.Controls.ControlKind.StringTextBox:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.StringTextBox8 dataContractAnswer = new StringTextBox8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.StringTextBox;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.Watermark = layoutControl.WatermarkDefinition;
                        dataContractAnswer.WatermarkFont = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.WatermarkFontName.FontDefinition);
                        dataContractAnswer.PasswordChar = layoutControl.PasswordChar.TypedValue;
                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.TimeControl:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.TimeControl8 dataContractAnswer = new TimeControl8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.TimeControl;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.Watermark = layoutControl.WatermarkDefinition;
                        dataContractAnswer.WatermarkFont = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.WatermarkFontName.FontDefinition);
                        dataContractAnswer.Appearance = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.Appearance.TypedValue);
                        transform = dataContractAnswer;
                        break;
                    }
                // SpecialAnswerButton copies Text, BorderWidth and CornerRadius as Button does,
                // but has neither an OnClick conversion nor a CopyFont call.
                case PritaNor.Blaise.Layout.Controls.ControlKind.SpecialAnswerButton:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.SpecialAnswerButton8 dataContractAnswer = new SpecialAnswerButton8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.SpecialAnswerButton;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.Text = Convert8(layoutControl.Text.TypedValue);
                        dataContractAnswer.BorderWidth = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.BorderWidth.TypedValue);
                        dataContractAnswer.CornerRadius = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.CornerRadius.TypedValue);

                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.SpecialAnswerCheckBox:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.SpecialAnswerCheckBox8 dataContractAnswer = new SpecialAnswerCheckBox8();
                        CopyTo(control as PritaNor.Blaise.Layout.Controls.SpecialAnswerCheckBox, dataContractAnswer);
                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.SpecialAnswerRadioButton:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.SpecialAnswerRadioButton8 dataContractAnswer = new SpecialAnswerRadioButton8();
                        CopyTo(control as PritaNor.Blaise.Layout.Controls.SpecialAnswerRadioButton, dataContractAnswer);
                        transform = dataContractAnswer;
                        break;
                    }
                // A ResponseRadioButton layout control becomes the more general ResponseControl8
                // contract type rather than a radio-button-specific one.
                case PritaNor.Blaise.Layout.Controls.ControlKind.ResponseRadioButton:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ResponseControl8 dataContractAnswer = new ResponseControl8();
                        CopyTo(control as PritaNor.Blaise.Layout.Controls.ResponseRadioButton, dataContractAnswer);
                        transform = dataContractAnswer;
                        break;
                    }
                // Beyond the CopyTo fields, an error text carries only its converted Text.
                case PritaNor.Blaise.Layout.Controls.ControlKind.ErrorText:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ErrorTextControl8 dataContractAnswer = new ErrorTextControl8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.ErrorText;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.Text = Convert8(layoutControl.Text.TypedValue);
                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.CategoryButton:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.CategoryButton8 dataContractAnswer = new CategoryButton8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.CategoryButton;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.Text = Convert8(layoutControl.Text.TypedValue);
                        dataContractAnswer.BorderWidth = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.BorderWidth.TypedValue);
                        dataContractAnswer.CornerRadius = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.CornerRadius.TypedValue);
                        transform = dataContractAnswer;
                        break;
                    }
                // These eight kinds share one branch: all are cast to TextControl and become a
                // TextControl8, so the contract type does not tell them apart. Each of them must
                // derive from TextControl. Otherwise the cast yields null and reading Text throws.
                case PritaNor.Blaise.Layout.Controls.ControlKind.CategoryText:
                case PritaNor.Blaise.Layout.Controls.ControlKind.DatamodelText:
                case PritaNor.Blaise.Layout.Controls.ControlKind.FieldText:
                case PritaNor.Blaise.Layout.Controls.ControlKind.GroupText:
                case PritaNor.Blaise.Layout.Controls.ControlKind.SpecialAnswerText:
                case PritaNor.Blaise.Layout.Controls.ControlKind.PageIndex:
                case PritaNor.Blaise.Layout.Controls.ControlKind.SystemErrorText:
                case PritaNor.Blaise.Layout.Controls.ControlKind.Label:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.TextControl8 dataContractAnswer = new TextControl8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.TextControl;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.Text = Convert8(layoutControl.Text.TypedValue);
                        transform = dataContractAnswer;
                        break;
                    }
                // Source, URI and Opacity are copied as plain typed values, and Stretch is mapped
                // through TypesConvert. PixelWidth and PixelHeight are copied directly. OnClick is
                // converted with the root ID and prefix, as for Button.
                case PritaNor.Blaise.Layout.Controls.ControlKind.ImageControl:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ImageControl8 dataContractAnswer = new ImageControl8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.ImageControl;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.Source = layoutControl.Source.TypedValue;
                        dataContractAnswer.URI = layoutControl.URI.TypedValue;
                        dataContractAnswer.Opacity = layoutControl.Opacity.TypedValue;

                        dataContractAnswer.Stretch = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.Stretch.TypedValue);

                        dataContractAnswer.OnClick = PritaNor.Blaise.Runtime.DataConversion.ActionDataContractConvert.Convert6(layoutControl.OnClick, ((PritaNor.Blaise.Layout.Controls.BaseControl)layoutControl).Root.ID, ((PritaNor.Blaise.Layout.Controls.BaseControl)layoutControl).RootPrefix);
                        dataContractAnswer.PixelWidth = layoutControl.PixelWidth;
                        dataContractAnswer.PixelHeight = layoutControl.PixelHeight;

                        transform = dataContractAnswer;
                        break;
                    }
                // Hyperlink combines the Button-style OnClick conversion with its text and its
                // horizontal and vertical text alignments.
                case PritaNor.Blaise.Layout.Controls.ControlKind.Hyperlink:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.HyperLink8 dataContractAnswer = new HyperLink8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.Hyperlink;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.OnClick = PritaNor.Blaise.Runtime.DataConversion.ActionDataContractConvert.Convert6(layoutControl.OnClick, ((PritaNor.Blaise.Layout.Controls.BaseControl)layoutControl).Root.ID, ((PritaNor.Blaise.Layout.Controls.BaseControl)layoutControl).RootPrefix);
                        dataContractAnswer.Text = Convert8(layoutControl.Text.TypedValue);
                        dataContractAnswer.HorizontalTextAlignment = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.HorizontalTextAlignment.TypedValue);
                        dataContractAnswer.VerticalTextAlignment = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.VerticalTextAlignment.TypedValue);
                        transform = dataContractAnswer;
                        break;
                    }
                // LanguageSelector needs only CopyTo and the common properties.
                case PritaNor.Blaise.Layout.Controls.ControlKind.LanguageSelector:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.LanguageSelector8 dataContractAnswer = new LanguageSelector8();
                        CopyTo(control as PritaNor.Blaise.Layout.Controls.LanguageSelector, dataContractAnswer);
                        transform = dataContractAnswer;
                        break;
                    }
                // ParallelTabs, and IndexControl further down, carry three item lists. The screen
                // reader items go through Convert4, while the rich text and tooltip items go
                // through Convert8 overloads. Each list is turned into an array with ToArray.
                case PritaNor.Blaise.Layout.Controls.ControlKind.ParallelTabs:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ParallelTabs8 dataContractAnswer = new ParallelTabs8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.ParallelTabs;
                        CopyTo(layoutControl, dataContractAnswer);

                        dataContractAnswer.RichTextItems = Convert8(layoutControl.RichTextItems).ToArray();
                        dataContractAnswer.ScreenReaderTextItems = Convert4(layoutControl.ScreenReaderTextItems).ToArray();
                        dataContractAnswer.ToolTipItems = Convert8(layoutControl.ToolTipItems).ToArray();

                        transform = dataContractAnswer;
                        break;
                    }
                // Of the shapes, Ellipse and Line need only CopyTo, while Rectangle also converts
                // CornerRadius.
                case PritaNor.Blaise.Layout.Controls.ControlKind.Ellipse:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.Ellipse8 dataContractAnswer = new Ellipse8();
                        CopyTo(control as PritaNor.Blaise.Layout.Controls.Ellipse, dataContractAnswer);
                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.Line:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.Line8 dataContractAnswer = new Line8();
                        CopyTo(control as PritaNor.Blaise.Layout.Controls.Line, dataContractAnswer);
                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.Rectangle:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.Rectangle8 dataContractAnswer = new Rectangle8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.Rectangle;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.CornerRadius = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.CornerRadius.TypedValue);
                        transform = dataContractAnswer;
                        break;
                    }
                // The explicit cast to InputControl makes the compiler pick the CopyTo overload
                // for InputControl, so for this kind only the fields that overload handles are
                // copied. SetTextBox, LookupTextBox and NumberSlider choose their overload the
                // same way.
                case PritaNor.Blaise.Layout.Controls.ControlKind.EnumerationTextBox:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.EnumerationTextBox8 dataContractAnswer = new EnumerationTextBox8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.EnumerationTextBox;
                        CopyTo((PritaNor.Blaise.Layout.Controls.InputControl)layoutControl, dataContractAnswer);
                        dataContractAnswer.Watermark = layoutControl.WatermarkDefinition;
                        dataContractAnswer.WatermarkFont = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.WatermarkFontName.FontDefinition);
                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.SetTextBox:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.SetTextBox8 dataContractAnswer = new SetTextBox8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.SetTextBox;
                        CopyTo((PritaNor.Blaise.Layout.Controls.InputControl)layoutControl, dataContractAnswer);
                        dataContractAnswer.Watermark = layoutControl.WatermarkDefinition;
                        dataContractAnswer.WatermarkFont = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.WatermarkFontName.FontDefinition);
                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.LookupTextBox:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.LookupTextBox8 dataContractAnswer = new LookupTextBox8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.LookupTextBox;
                        CopyTo((PritaNor.Blaise.Layout.Controls.InputControl)layoutControl, dataContractAnswer);
                        dataContractAnswer.Watermark = layoutControl.WatermarkDefinition;
                        dataContractAnswer.WatermarkFont = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.WatermarkFontName.FontDefinition);
                        // MaximumResultCount reads Value on a nullable typed value, so a layout
                        // control with no value here throws InvalidOperationException. ShowHeaders
                        // is copied as it is.
                        dataContractAnswer.MaximumResultCount = layoutControl.MaximumResultCount.TypedValue.Value;
                        dataContractAnswer.ShowHeaders = layoutControl.ShowHeaders.TypedValue;
                        transform = dataContractAnswer;
                        break;
                    }
                // The slider is cast once to NumberSlider for its own fields and once to
                // InputControl for CopyTo; both casts refer to the same object.
                case PritaNor.Blaise.Layout.Controls.ControlKind.NumberSlider:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.NumberSlider8 dataContractAnswer = new NumberSlider8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.NumberSlider;
                        CopyTo(control as PritaNor.Blaise.Layout.Controls.InputControl, dataContractAnswer);
                        dataContractAnswer.Watermark = layoutControl.WatermarkDefinition;
                        dataContractAnswer.WatermarkFont = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.WatermarkFontName.FontDefinition);

                        // LabelInterval comes from the layout control's GetLabelInterval method
                        // rather than from a typed value.
                        dataContractAnswer.LabelInterval = layoutControl.GetLabelInterval();

                        dataContractAnswer.Orientation = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.Orientation.TypedValue);
                        dataContractAnswer.TickPlacement = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.TickPlacement.TypedValue);
                        // Like MaximumResultCount, TicksPerInterval unwraps a nullable with Value
                        // and throws InvalidOperationException when it has none. ThumbSize and
                        // TrackSize pass through as their typed values.
                        dataContractAnswer.TicksPerInterval = layoutControl.TicksPerInterval.TypedValue.Value;
                        dataContractAnswer.ThumbSize = layoutControl.ThumbSize.TypedValue;
                        dataContractAnswer.TrackSize = layoutControl.TrackSize.TypedValue;

                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.IndexControl:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IndexControl8 dataContractAnswer = new IndexControl8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.IndexControl;
                        CopyTo(layoutControl, dataContractAnswer);

                        dataContractAnswer.RichTextItems = Convert8(layoutControl.RichTextItems).ToArray();
                        dataContractAnswer.ScreenReaderTextItems = Convert4(layoutControl.ScreenReaderTextItems).ToArray();
                        dataContractAnswer.ToolTipItems = Convert8(layoutControl.ToolTipItems).ToArray();

                        transform = dataContractAnswer;
                        break;
                    }
                // Language, parallel and index item buttons go through the BindableButton to
                // BindableButton8 CopyTo overload, which the explicit casts select. Their
                // Reference is converted by Convert2 and then narrowed with "as" to
                // LanguageReference2, ParallelReference2 or SectionReference2. A result of any
                // other type therefore leaves Reference null instead of throwing.
                case PritaNor.Blaise.Layout.Controls.ControlKind.LanguageButton:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.LanguageButton8 dataContractAnswer = new LanguageButton8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.LanguageButton;
                        CopyTo((PritaNor.Blaise.Layout.Controls.BindableButton)layoutControl, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.BindableButton8)dataContractAnswer);
                        dataContractAnswer.Reference = Convert2(layoutControl.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.LanguageReference2;
                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.ParallelButton:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.ParallelButton8 dataContractAnswer = new ParallelButton8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.ParallelButton;
                        CopyTo((PritaNor.Blaise.Layout.Controls.BindableButton)layoutControl, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.BindableButton8)dataContractAnswer);
                        dataContractAnswer.Reference = Convert2(layoutControl.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.ParallelReference2;
                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.IndexItemButton:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IndexItemButton8 dataContractAnswer = new IndexItemButton8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.IndexItemButton;
                        CopyTo((PritaNor.Blaise.Layout.Controls.BindableButton)layoutControl, (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.BindableButton8)dataContractAnswer);
                        dataContractAnswer.Reference = Convert2(layoutControl.Reference) as PritaNor.Blaise.Runtime.DataContract.DataEntry.SectionReference2;
                        transform = dataContractAnswer;
                        break;
                    }
                // GroupErrorText, and PageErrorText below, are converted like ErrorText but into
                // their own contract types.
                case PritaNor.Blaise.Layout.Controls.ControlKind.GroupErrorText:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.GroupErrorText8 dataContractAnswer = new GroupErrorText8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.GroupErrorText;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.Text = Convert8(layoutControl.Text.TypedValue);
                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.PageErrorText:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.PageErrorText8 dataContractAnswer = new PageErrorText8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.PageErrorText;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.Text = Convert8(layoutControl.Text.TypedValue);
                        transform = dataContractAnswer;
                        break;
                    }
                // Group and page suppress buttons carry the same text, border color, border width
                // and corner fields as SuppressButton, but have no CopyFont call.
                case PritaNor.Blaise.Layout.Controls.ControlKind.GroupSuppressButton:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.GroupSuppressButton8 dataContractAnswer = new GroupSuppressButton8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.GroupSuppressButton;
                        CopyTo(layoutControl, dataContractAnswer);
                        dataContractAnswer.Text = Convert8(layoutControl.Text.TypedValue);
                        dataContractAnswer.BorderWidth = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.BorderWidth.TypedValue);
                        dataContractAnswer.BorderColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.BorderColor.TypedValue);
                        dataContractAnswer.CornerRadius = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.CornerRadius.TypedValue);
                        transform = dataContractAnswer;
                        break;
                    }
                case PritaNor.Blaise.Layout.Controls.ControlKind.PageSuppressButton:
                    {
                        PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.PageSuppressButton8 dataContractAnswer = new PageSuppressButton8();
                        var layoutControl = control as PritaNor.Blaise.Layout.Controls.PageSuppressButton;

                        // The cast to RouteItemsSuppressButton selects the CopyTo overload for
                        // that base type.
                        CopyTo((PritaNor.Blaise.Layout.Controls.RouteItemsSuppressButton)layoutControl, dataContractAnswer);
                        dataContractAnswer.Text = Convert8(layoutControl.Text.TypedValue);
                        dataContractAnswer.BorderWidth = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.BorderWidth.TypedValue);
                        dataContractAnswer.BorderColor = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.BorderColor.TypedValue);
                        dataContractAnswer.CornerRadius = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(layoutControl.CornerRadius.TypedValue);
                        transform = dataContractAnswer;
                        break;
                    }
                // A kind without a case, including a value outside the named members, ends the
                // conversion here. For a child of a Grid or Panel, the exception passes up through
                // the outer call, so no partial tree is returned.
                default:
                    throw new ArgumentException(String.Format("ResponseTransformer.Convert: Unexpected control of kind {0} in page", control.Kind));
            }

            // Common properties are applied after the kind-specific work, so each case only deals
            // with the fields of its own type. Enabled takes the typed value, and ScreenReaderText
            // takes the definition as it is.
            if (transform != null)
            {
                transform.Enabled = control.Enabled.TypedValue;
                transform.ScreenReaderText = control.ScreenReaderTextDefinition;
                // ToolTip is assigned only when a definition exists; otherwise the contract keeps
                // its existing ToolTip value. ToolTipFont is converted in every case, so
                // ToolTipFontName must be non-null.
                if (control.ToolTipDefinition != null)
                {
                    transform.ToolTip = Convert8(control.ToolTipDefinition);
                }
                transform.ToolTipFont = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert(control.ToolTipFontName.FontDefinition);
                // CustomProperties is reset to null first, which overrides anything CopyTo set. It
                // is filled only when ShouldSerializeCustomProperties returns true, so a contract
                // carries custom properties only when the layout control reports them as to be
                // serialized.
                transform.CustomProperties = null;
                if (control.ShouldSerializeCustomProperties())
                {
                    transform.CustomProperties = PritaNor.Blaise.Runtime.DataConversion.TypesConvert.Convert2(control.CustomProperties);
                }
                // The template target, and the placeholder kind below, are sent as enum member
                // names through Enum.GetName, which returns null for a value with no named member.
                // When the nullable has no value, the matching name is not assigned.
                if (control.TemplateTarget.HasValue)
                {
                    transform.TemplateTargetName = Enum.GetName(typeof(PritaNor.Blaise.Layout.Shared.TemplateTarget), control.TemplateTarget.Value);
                }

                if (control.PlaceHolderKind.HasValue)
                {
                    transform.PlaceholderKindName = Enum.GetName(typeof(PritaNor.Blaise.Layout.Controls.ControlKind), control.PlaceHolderKind.Value);
                }
            }

            // The returned object is new for this call, and for containers the whole converted
            // subtree hangs off it.
            return transform;
        }
    }
}
