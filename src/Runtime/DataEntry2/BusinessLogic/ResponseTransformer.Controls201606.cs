/*
 * Converts a tree of layout controls into the 201606 form of the data entry control contracts.
 * Convert201606 switches on the control kind, builds the matching contract object and copies the
 * members specific to that kind. For containers it calls itself, through the sequence overload, on
 * each child. After the switch it sets the members that all converted controls share. Input kinds
 * go through ConvertInput201606, which does the shared input and watermark copy before the calling
 * case adds its own members. The style entries gathered in the per-control list during the copies
 * are attached to the result at the end, together with the name of the control's style.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataConversion;

using LayoutControls = PritaNor.Blaise.Layout.Controls;
using PropertyStyle = PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public static partial class ResponseTransformer
    {
        /// <summary>
        /// Converts one layout control, and through the container cases its whole subtree, into the
        /// matching 201606 data contract object. Unlike the older formats, the layout values that a
        /// control style can supply (size, margin, alignments, background, border, text margin,
        /// corner radius, grid lines) travel as property style entries: the style-list CopyTo
        /// overloads add an entry only for a value the control does not take from its control
        /// style, and the client fills in the rest from the style named in ControlStyleName. A kind
        /// with no case throws ArgumentException, as in the other versions.
        /// </summary>
        public static BaseControl201606 Convert201606(LayoutControls.BaseControl control)
        {
            // Every case assigns this, and the default case throws, so the shared steps after the
            // switch never see a null result.
            BaseControl201606 result = null;
            // Each control gets its own list, so a container's entries never mix with those of its
            // children.
            var propertyStyles = new List<PropertyStyle>();

            // Dispatch is by Kind and not by runtime type. Each case casts with as and goes on
            // with the cast result, so Kind must agree with the control's class.
            switch (control.Kind)
            {
                case LayoutControls.ControlKind.Grid:
                    {
                        var output = new Grid201606();
                        var input = control as LayoutControls.Grid;
                        // The interface cast fixes which CopyTo overload is bound. The same
                        // pattern runs through the cases below, each passing the list that gathers
                        // this control's style entries.
                        CopyTo(input, (IGrid)output, propertyStyles);
                        // Recurses into the children. The grid's own entries stay in this list,
                        // and each child builds its own.
                        output.Children = Convert201606(input.Children);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.Panel:
                    {
                        var output = new Panel201606();
                        var input = control as LayoutControls.Panel;
                        CopyTo(input, (IPanel)output, propertyStyles);
                        // A panel without a child leaves Child unset; calling the converter with
                        // null would fail on control.Kind.
                        if (input.Child != null)
                        {
                            output.Child = Convert201606(input.Child);
                        }
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.Button:
                    {
                        var output = new Button201606();
                        var input = control as LayoutControls.Button;
                        CopyTo(input, (IButton)output, propertyStyles);
                        // The action converter receives the root's ID and the root prefix as well
                        // as the action. Image and hyperlink clicks are converted the same way.
                        output.OnClick = ActionDataContractConvert.Convert201606(input.OnClick, input.Root.ID, input.RootPrefix);
                        output.Text = Convert201606(input.Text.TypedValue);
                        // The button font is written onto the contract object directly, not as a
                        // style entry.
                        CopyFont(input, output);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.SuppressButton:
                    {
                        var output = new SuppressButton201606();
                        var input = control as LayoutControls.SuppressButton;
                        CopyTo(input, (ISuppressButton)output, propertyStyles);
                        output.Text = Convert201606(input.Text.TypedValue);
                        // Border and corner radius are added to the style list here, after the
                        // suppress button's own copy. The border width and color go in together.
                        CopyBorder(input.BorderWidth, input.BorderColor, propertyStyles);
                        CopyCornerRadius(input.CornerRadius, propertyStyles);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.CategoryCheckBox:
                    {
                        var output = new CategoryCheckBox201606();
                        // The check box has its own CopyTo pairing, while the radio button below
                        // copies only the general category control members.
                        CopyTo(control as LayoutControls.CategoryCheckBox, (ICategoryCheckBox)output, propertyStyles);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.CategoryRadioButton:
                    {
                        var output = new CategoryRadioButton201606();
                        // Only the shared category control members are copied; the contract type
                        // is what distinguishes it from the other category kinds.
                        CopyTo(control as LayoutControls.CategoryControl, (ICategoryControl)output, propertyStyles);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.CategoryButton:
                    {
                        var output = new CategoryButton201606();
                        var input = control as LayoutControls.CategoryButton;
                        CopyTo(input, (ICategoryButton)output, propertyStyles);
                        output.Text = Convert201606(input.Text.TypedValue);
                        // The corner radius is added after the category button copy, as for the
                        // other rounded buttons.
                        CopyCornerRadius(input.CornerRadius, propertyStyles);
                        result = output;
                        break;
                    }
                // The watermark font of an input control goes by name when the source has a combined
                // one, as the control font does.
                case LayoutControls.ControlKind.ClassificationControl:
                    // This kind adds nothing beyond the shared input conversion.
                    result = ConvertInput201606(control, new ClassificationControl201606(), propertyStyles);
                    break;
                case LayoutControls.ControlKind.DateControl:
                    {
                        // ConvertInput201606 returns the object typed as DateControl201606, so the
                        // date appearance can be set on it afterwards.
                        var output = ConvertInput201606(control, new DateControl201606(), propertyStyles);
                        output.Appearance = TypesConvert.Convert((control as LayoutControls.DateControl).Appearance.TypedValue);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.DropDownList:
                    {
                        var output = ConvertInput201606(control, new DropDownList201606(), propertyStyles);
                        var input = control as LayoutControls.DropDownList;
                        // The items are converted here and fixed with ToArray, so the contract
                        // holds finished values rather than a pending query.
                        output.RichTextItems = Convert201606(input.RichTextItems).ToArray();
                        output.ExcludeSpecialAnswers = input.ExcludeSpecialAnswers.TypedValue;
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.LookupControl:
                    result = ConvertInput201606(control, new LookupControl201606(), propertyStyles);
                    break;
                case LayoutControls.ControlKind.NumberTextBox:
                    result = ConvertInput201606(control, new NumberTextBox201606(), propertyStyles);
                    break;
                case LayoutControls.ControlKind.StringTextBox:
                    {
                        var output = ConvertInput201606(control, new StringTextBox201606(), propertyStyles);
                        // The password character is copied from its typed value as it stands.
                        output.PasswordChar = (control as LayoutControls.StringTextBox).PasswordChar.TypedValue;
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.TimeControl:
                    {
                        var output = ConvertInput201606(control, new TimeControl201606(), propertyStyles);
                        output.Appearance = TypesConvert.Convert((control as LayoutControls.TimeControl).Appearance.TypedValue);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.EnumerationTextBox:
                    result = ConvertInput201606(control, new EnumerationTextBox201606(), propertyStyles);
                    break;
                case LayoutControls.ControlKind.SetTextBox:
                    result = ConvertInput201606(control, new SetTextBox201606(), propertyStyles);
                    break;
                case LayoutControls.ControlKind.LookupTextBox:
                    {
                        var output = ConvertInput201606(control, new LookupTextBox201606(), propertyStyles);
                        var input = control as LayoutControls.LookupTextBox;
                        // The lookup text box adds its result limit and header switch after the
                        // shared input copy.
                        output.MaximumResultCount = input.MaximumResultCount.TypedValue.Value;
                        output.ShowHeaders = input.ShowHeaders.TypedValue;
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.NumberSlider:
                    {
                        var output = ConvertInput201606(control, new NumberSlider201606(), propertyStyles);
                        var input = control as LayoutControls.NumberSlider;
                        // The label interval comes from a method on the slider, not from a stored
                        // typed value like the other slider members.
                        output.LabelInterval = input.GetLabelInterval();
                        output.Orientation = TypesConvert.Convert(input.Orientation.TypedValue);
                        output.TickPlacement = TypesConvert.Convert(input.TickPlacement.TypedValue);
                        output.TicksPerInterval = input.TicksPerInterval.TypedValue.Value;
                        output.ThumbSize = input.ThumbSize.TypedValue;
                        output.TrackSize = input.TrackSize.TypedValue;
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.SpecialAnswerButton:
                    {
                        var output = new SpecialAnswerButton201606();
                        var input = control as LayoutControls.SpecialAnswerButton;
                        // The special answer button gets its type's own copy, its text and then
                        // its corner radius, the same order as the category button.
                        CopyTo(input, (ISpecialAnswerButton)output, propertyStyles);
                        output.Text = Convert201606(input.Text.TypedValue);
                        CopyCornerRadius(input.CornerRadius, propertyStyles);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.SpecialAnswerCheckBox:
                    {
                        var output = new SpecialAnswerCheckBox201606();
                        // The check box and the radio button below copy the same special answer
                        // members; only the contract class differs.
                        CopyTo(control as LayoutControls.SpecialAnswerControl, (ISpecialAnswerControl)output, propertyStyles);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.SpecialAnswerRadioButton:
                    {
                        var output = new SpecialAnswerRadioButton201606();
                        CopyTo(control as LayoutControls.SpecialAnswerControl, (ISpecialAnswerControl)output, propertyStyles);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.ResponseRadioButton:
                    {
                        // A response radio button is sent as a ResponseControl201606; the contract
                        // type does not name the radio button.
                        var output = new ResponseControl201606();
                        CopyTo(control as LayoutControls.ResponseRadioButton, (IResponseControl)output, propertyStyles);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.ErrorText:
                    {
                        var output = new ErrorTextControl201606();
                        var input = control as LayoutControls.ErrorText;
                        // Error text gets its type's copy and then its converted text.
                        CopyTo(input, (IErrorTextControl)output, propertyStyles);
                        output.Text = Convert201606(input.Text.TypedValue);
                        result = output;
                        break;
                    }
                // These eight kinds share one contract type, TextControl201606, and one conversion
                // through the TextControl base.
                case LayoutControls.ControlKind.CategoryText:
                case LayoutControls.ControlKind.DatamodelText:
                case LayoutControls.ControlKind.FieldText:
                case LayoutControls.ControlKind.GroupText:
                case LayoutControls.ControlKind.Label:
                case LayoutControls.ControlKind.PageIndex:
                case LayoutControls.ControlKind.SpecialAnswerText:
                case LayoutControls.ControlKind.SystemErrorText:
                    {
                        var output = new TextControl201606();
                        var input = control as LayoutControls.TextControl;
                        CopyTo(input, (ITextControl)output, propertyStyles);
                        output.Text = Convert201606(input.Text.TypedValue);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.ImageControl:
                    {
                        // No style-list copy of its own: the base copy, then the image members as
                        // the older versions send them.
                        var output = new ImageControl201606();
                        var input = control as LayoutControls.ImageControl;
                        CopyTo((LayoutControls.BaseControl)input, (IBaseControl)output, propertyStyles);
                        // The image members are copied one by one from their typed values.
                        output.Source = input.Source.TypedValue;
                        output.URI = input.URI.TypedValue;
                        output.Opacity = input.Opacity.TypedValue;
                        output.Stretch = TypesConvert.Convert(input.Stretch.TypedValue);
                        // The click action is converted the same way as a button's, with the
                        // root's ID and prefix.
                        output.OnClick = ActionDataContractConvert.Convert201606(input.OnClick, input.Root.ID, input.RootPrefix);
                        // Pixel width and height are read straight from the control, not from
                        // typed values.
                        output.PixelWidth = input.PixelWidth;
                        output.PixelHeight = input.PixelHeight;
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.Hyperlink:
                    {
                        var output = new HyperLink201606();
                        var input = control as LayoutControls.Hyperlink;
                        CopyTo(input, (IHyperLink)output, propertyStyles);
                        output.OnClick = ActionDataContractConvert.Convert201606(input.OnClick, input.Root.ID, input.RootPrefix);
                        output.Text = Convert201606(input.Text.TypedValue);
                        // Hyperlinks add both text alignments to the style list after their type's
                        // copy.
                        CopyHorizontalTextAlignment(input.HorizontalTextAlignment, propertyStyles);
                        CopyVerticalTextAlignment(input.VerticalTextAlignment, propertyStyles);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.LanguageSelector:
                    {
                        var output = new LanguageSelector201606();
                        CopyTo(control as LayoutControls.LanguageSelector, (ILanguageSelector)output, propertyStyles);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.ParallelTabs:
                    {
                        var output = new ParallelTabs201606();
                        var input = control as LayoutControls.ParallelTabs;
                        CopyTo(input, (IParallelTabs)output, propertyStyles);
                        // Rich text and tooltip items use 201606 converters, while screen reader
                        // items go through Convert4. Each result is turned into an array.
                        output.RichTextItems = Convert201606(input.RichTextItems).ToArray();
                        output.ScreenReaderTextItems = Convert4(input.ScreenReaderTextItems).ToArray();
                        output.ToolTipItems = Convert201606(input.ToolTipItems).ToArray();
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.IndexControl:
                    {
                        var output = new IndexControl201606();
                        var input = control as LayoutControls.IndexControl;
                        CopyTo(input, (IIndexControl)output, propertyStyles);
                        // The index control converts its three item lists the same way as the
                        // parallel tabs.
                        output.RichTextItems = Convert201606(input.RichTextItems).ToArray();
                        output.ScreenReaderTextItems = Convert4(input.ScreenReaderTextItems).ToArray();
                        output.ToolTipItems = Convert201606(input.ToolTipItems).ToArray();
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.Ellipse:
                    {
                        var output = new Ellipse201606();
                        // A plain shape copy; the rectangle below adds its corner radius to the
                        // same list.
                        CopyTo(control as LayoutControls.Shape, (IShape)output, propertyStyles);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.Line:
                    {
                        var output = new Line201606();
                        // Line has its own CopyTo pairing rather than the general shape one.
                        CopyTo(control as LayoutControls.Line, (ILine)output, propertyStyles);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.Rectangle:
                    {
                        var output = new Rectangle201606();
                        var input = control as LayoutControls.Rectangle;
                        CopyTo((LayoutControls.Shape)input, (IShape)output, propertyStyles);
                        CopyCornerRadius(input.CornerRadius, propertyStyles);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.LanguageButton:
                    {
                        var output = new LanguageButton201606();
                        var input = control as LayoutControls.LanguageButton;
                        // Language, parallel and index item buttons share the bindable button
                        // copy, and then each sets its own text.
                        CopyTo((LayoutControls.BindableButton)input, (IBindableButton)output, propertyStyles);
                        output.Text = Convert201606(input.Text.TypedValue);
                        // Convert2 returns a more general reference. The as cast keeps it only
                        // when it is a LanguageReference2 and leaves Reference null otherwise.
                        output.Reference = Convert2(input.Reference) as DataContract.DataEntry.LanguageReference2;
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.ParallelButton:
                    {
                        var output = new ParallelButton201606();
                        var input = control as LayoutControls.ParallelButton;
                        CopyTo((LayoutControls.BindableButton)input, (IBindableButton)output, propertyStyles);
                        output.Text = Convert201606(input.Text.TypedValue);
                        // The same pattern as the language button, but the cast targets
                        // ParallelReference2.
                        output.Reference = Convert2(input.Reference) as DataContract.DataEntry.ParallelReference2;
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.IndexItemButton:
                    {
                        var output = new IndexItemButton201606();
                        var input = control as LayoutControls.IndexItemButton;
                        CopyTo((LayoutControls.BindableButton)input, (IBindableButton)output, propertyStyles);
                        output.Text = Convert201606(input.Text.TypedValue);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.GroupErrorText:
                    {
                        var output = new GroupErrorText201606();
                        var input = control as LayoutControls.GroupErrorText;
                        // Here the copy is a method on the layout control itself, called with the
                        // contract object and the style list.
                        input.CopyTo((IGroupErrorText)output, propertyStyles);
                        output.Text = Convert201606(input.Text.TypedValue);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.PageErrorText:
                    {
                        var output = new PageErrorText201606();
                        var input = control as LayoutControls.PageErrorText;
                        ((LayoutControls.RouteItemsErrorText)input).CopyTo((IRouteItemsErrorText)output, propertyStyles);
                        // The page error text copies through its RouteItemsErrorText base and then
                        // sets its text.
                        output.Text = Convert201606(input.Text.TypedValue);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.GroupSuppressButton:
                    {
                        var output = new GroupSuppressButton201606();
                        var input = control as LayoutControls.GroupSuppressButton;
                        CopyTo(input, (IGroupSuppressButton)output, propertyStyles);
                        output.Text = Convert201606(input.Text.TypedValue);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.PageSuppressButton:
                    {
                        var output = new PageSuppressButton201606();
                        var input = control as LayoutControls.PageSuppressButton;
                        // The page suppress button copies through the RouteItemsSuppressButton
                        // base, in the same way as the page error text.
                        CopyTo((LayoutControls.RouteItemsSuppressButton)input, (IRouteItemsSuppressButton)output, propertyStyles);
                        output.Text = Convert201606(input.Text.TypedValue);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.AudioControl:
                    {
                        var output = new AudioControl201606();
                        // Audio and video controls each copy only through their own CopyTo
                        // pairing.
                        CopyTo(control as LayoutControls.AudioControl, (IAudioControl)output, propertyStyles);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.VideoControl:
                    {
                        var output = new VideoControl201606();
                        CopyTo(control as LayoutControls.VideoControl, (IVideoControl)output, propertyStyles);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.TableControl:
                    {
                        var output = new TableControl201606();
                        var input = control as LayoutControls.TableControl;
                        CopyTo(input, (ITableControl)output, propertyStyles);
                        // A table holds rows only; a child that does not convert to a row is
                        // dropped, as in the 201603 form.
                        output.Children = Convert201606(input.Children).OfType<TableRowControl201606>().ToArray();
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.TableRowControl:
                    {
                        var output = new TableRowControl201606();
                        var input = control as LayoutControls.TableRowControl;
                        CopyTo(input, (ITableRowControl)output, propertyStyles);
                        // Cells of a row go through the same sequence overload with no filter on
                        // kind, unlike the table's rows.
                        output.Children = Convert201606(input.Children);
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.InvolvedFieldsControl:
                    {
                        var output = new InvolvedFieldsControl201606();
                        var input = control as LayoutControls.BaseInvolvedFieldsControl;
                        CopyTo(input, (IBaseInvolvedFieldsControl)output, propertyStyles);
                        // Convert201603 is reused for the reference. The as cast gives null unless
                        // the result is a FieldReference201603.
                        output.Reference = Convert201603(input.Reference) as DataContract.DataEntry.FieldReference201603;
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.GroupInvolvedFieldsControl:
                    {
                        var output = new GroupInvolvedFieldsControl201606();
                        var input = control as LayoutControls.BaseInvolvedFieldsControl;
                        CopyTo(input, (IBaseInvolvedFieldsControl)output, propertyStyles);
                        // The group version casts the same conversion to GroupReference201603.
                        output.Reference = Convert201603(input.Reference) as DataContract.DataEntry.GroupReference201603;
                        result = output;
                        break;
                    }
                case LayoutControls.ControlKind.PageInvolvedFieldsControl:
                    {
                        var output = new PageInvolvedFieldsControl201606();
                        // The page version copies the base members only and sets no reference.
                        CopyTo(control as LayoutControls.BaseInvolvedFieldsControl, (IBaseInvolvedFieldsControl)output, propertyStyles);
                        result = output;
                        break;
                    }
                default:
                    {
                        // The kind is written into the message by its enum name.
                        throw new ArgumentException(string.Format("ResponseTransformer.Convert: Unexpected control of kind {0} in page", control.Kind));
                    }
            }

            // These shared steps run for all kinds that reach here: the enabled state comes from
            // its typed value, and the screen reader text definition is assigned as it is.
            result.Enabled = control.Enabled.TypedValue;
            result.ScreenReaderText = control.ScreenReaderTextDefinition;

            // ToolTip stays unset when the control has no tooltip definition.
            if (control.ToolTipDefinition != null)
            {
                result.ToolTip = Convert201606(control.ToolTipDefinition);
            }

            // Same rule as the control font: a combined tooltip font name is sent by name, else
            // the font definition.
            var toolTipFontName = control.ToolTipFontName.CombinedFontName;
            // Only one of the two font members is set. A combined name fills ToolTipFontName and
            // leaves ToolTipFont unset, while a null or empty name sends the converted font
            // definition instead.
            if (!string.IsNullOrEmpty(toolTipFontName))
            {
                result.ToolTipFontName = toolTipFontName;
            }
            else
            {
                result.ToolTipFont = TypesConvert.Convert(control.ToolTipFontName.FontDefinition);
            }

            // Custom properties are converted only when the control reports them as worth
            // serializing; otherwise the member stays unset.
            if (control.ShouldSerializeCustomProperties())
            {
                result.CustomProperties = TypesConvert.Convert201606(control.CustomProperties);
            }

            if (control.TemplateTarget != null)
            {
                // The template target is sent as its enum member name; Enum.GetName gives null for
                // a value that has no name.
                result.TemplateTargetName = Enum.GetName(typeof(PritaNor.Blaise.Layout.Shared.TemplateTarget), control.TemplateTarget.Value);
            }

            if (control.PlaceHolderKind != null)
            {
                // The placeholder kind is sent as its ControlKind name, in the same way as the
                // template target.
                result.PlaceholderKindName = Enum.GetName(typeof(LayoutControls.ControlKind), control.PlaceHolderKind.Value);
            }

            // The tab index is copied only when both the layout control and the contract object
            // implement their IHasTabIndex. A control lacking either keeps the contract's default.
            var layoutTabIndex = control as LayoutControls.IHasTabIndex;
            var tabIndex = result as IHasTabIndex;
            if (layoutTabIndex != null && tabIndex != null)
            {
                tabIndex.TabIndex = layoutTabIndex.TabIndex.TypedValue;
            }

            result.ControlStyleName = control.GetControlStyle();
            // ToArray takes the entries as they stand after the case's copies, so any style-list
            // copy has to run before this line.
            result.StylableProperties = propertyStyles.ToArray();

            return result;
        }

        /// <summary>
        /// The part every input control shares: the input-control copy (reference, system texts,
        /// font, auto-enter, value-changed actions and, for bordered ones, border, corner radius
        /// and text margin), the watermark and its font.
        /// </summary>
        private static T ConvertInput201606<T>(LayoutControls.BaseControl control, T output, List<PropertyStyle> propertyStyles)
            where T : BaseControl201606, IInputControl, IHasWatermark
        {
            var input = control as LayoutControls.WatermarkInputControl;
            // The input copy writes into the same style list the calling case uses for any further
            // entries.
            CopyTo(input, (IInputControl)output, propertyStyles);
            // The watermark definition is assigned as it is. Its font is copied onto the contract
            // object, not into the style list.
            output.Watermark = input.WatermarkDefinition;
            CopyWatermarkFont(input, output);
            // Returns the same object it was given, typed as T, so the caller can go on to set
            // members specific to its kind.
            return output;
        }

        /// <summary>
        /// Converts the children of a container in layout order; a child that gives no control
        /// is left out.
        /// </summary>
        private static BaseControl201606[] Convert201606(IEnumerable<LayoutControls.BaseControl> controls)
        {
            // Children are converted in order, null results are dropped, and ToArray runs the
            // whole conversion now. For example, three children give three entries unless a
            // conversion returns null.
            return controls.Select(child => Convert201606(child)).Where(child => child != null).ToArray();
        }
    }
}
