/*
 * Declares the serializable control-kind enumerations and the interfaces that describe data-entry
 * controls and their layout, text, event and styling properties. Most optional visual settings
 * come in pairs: a query interface whose method returns a bool and hands the value out through an
 * out parameter, and a settable interface that extends it with a plain property. Interfaces that
 * exist in several variants with different property types, such as rich text, backgrounds,
 * value-changed handlers, tool tips and custom properties, share one getter interface. Code that
 * only reads a control can then depend on the getter without knowing which variant it holds.
 * Composite control interfaces such as the buttons, error texts and grids list these small
 * interfaces as bases, on top of IBaseControl's placement members.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    #region Enums
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Serialized by name: each member has an EnumMemberAttribute with no Value, so the data
    /// contract uses the member name on the wire, and the numeric value only matters in memory and
    /// in casts. A member added without the attribute cannot be serialized by
    /// DataContractSerializer. Renaming a member changes the serialized form.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.survey-suite.example/dataentry/2014/12")]
    public enum ControlKind5
    {
        /// <summary>
        /// No member has an explicit value, so numbering starts at 0 here and rises by one in
        /// declaration order. Grid is 0, Panel is 1, and NumberSlider, the thirtieth member, is 29.
        /// </summary>
        [EnumMemberAttribute()]
        Grid,

        [EnumMemberAttribute()]
        Panel,

        [EnumMemberAttribute()]
        ClassificationControl,

        [EnumMemberAttribute()]
        DateControl,

        [EnumMemberAttribute()]
        DropDownList,

        [EnumMemberAttribute()]
        LookupControl,

        [EnumMemberAttribute()]
        NumberTextBox,

        [EnumMemberAttribute()]
        StringTextBox,

        [EnumMemberAttribute()]
        TimeControl,

        [EnumMemberAttribute()]
        CategoryCheckBox,

        [EnumMemberAttribute()]
        CategoryRadioButton,

        [EnumMemberAttribute()]
        SpecialAnswerCheckBox,

        [EnumMemberAttribute()]
        SpecialAnswerRadioButton,

        [EnumMemberAttribute()]
        Response,

        [EnumMemberAttribute()]
        Text,

        [EnumMemberAttribute()]
        Button,

        [EnumMemberAttribute()]
        ImageControl,

        [EnumMemberAttribute()]
        LanguageSelector,

        [EnumMemberAttribute()]
        ParallelTabs,

        [EnumMemberAttribute()]
        HyperLink,

        [EnumMemberAttribute()]
        Ellipse,

        [EnumMemberAttribute()]
        Line,

        [EnumMemberAttribute()]
        Rectangle,

        [EnumMemberAttribute()]
        ErrorText,

        [EnumMemberAttribute()]
        CategoryButton,

        [EnumMemberAttribute()]
        SpecialAnswerButton,

        [EnumMemberAttribute()]
        SuppressButton,

        [EnumMemberAttribute()]
        SetTextBox,

        [EnumMemberAttribute()]
        EnumerationTextBox,

        [EnumMemberAttribute()]
        NumberSlider,

        [EnumMemberAttribute()]
        LookupTextBox,

        [EnumMemberAttribute()]
        IndexControl,

        [EnumMemberAttribute()]
        LanguageButton,

        [EnumMemberAttribute()]
        ParallelButton,

        [EnumMemberAttribute()]
        IndexItemButton,

        [EnumMemberAttribute()]
        GroupErrorText,

        [EnumMemberAttribute()]
        PageErrorText,

        [EnumMemberAttribute()]
        GroupSuppressButton,

        /// <summary>
        /// Last of the 39 members, so its implicit value is 38. Appending keeps existing values
        /// stable, while inserting in the middle shifts every later value.
        /// </summary>
        [EnumMemberAttribute()]
        PageSuppressButton,
    }

    /// <summary>
    /// Has the same 39 member names in the same order as ControlKind5, so equal names have equal
    /// numeric values, but it is a separate data contract under its own namespace.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.survey-suite.example/dataentry/2015/06")]
    public enum ControlKind8
    {
        /// <summary>
        /// Because the order matches ControlKind5, casting through int maps by name.
        /// ControlKind5.NumberSlider is 29, and (ControlKind8)29 is NumberSlider. Reordering or
        /// inserting in only one of the two enums breaks this correspondence.
        /// </summary>
        [EnumMemberAttribute()]
        Grid,

        [EnumMemberAttribute()]
        Panel,

        [EnumMemberAttribute()]
        ClassificationControl,

        [EnumMemberAttribute()]
        DateControl,

        [EnumMemberAttribute()]
        DropDownList,

        [EnumMemberAttribute()]
        LookupControl,

        [EnumMemberAttribute()]
        NumberTextBox,

        [EnumMemberAttribute()]
        StringTextBox,

        [EnumMemberAttribute()]
        TimeControl,

        [EnumMemberAttribute()]
        CategoryCheckBox,

        [EnumMemberAttribute()]
        CategoryRadioButton,

        [EnumMemberAttribute()]
        SpecialAnswerCheckBox,

        [EnumMemberAttribute()]
        SpecialAnswerRadioButton,

        [EnumMemberAttribute()]
        Response,

        [EnumMemberAttribute()]
        Text,

        [EnumMemberAttribute()]
        Button,

        [EnumMemberAttribute()]
        ImageControl,

        [EnumMemberAttribute()]
        LanguageSelector,

        [EnumMemberAttribute()]
        ParallelTabs,

        [EnumMemberAttribute()]
        HyperLink,

        [EnumMemberAttribute()]
        Ellipse,

        [EnumMemberAttribute()]
        Line,

        [EnumMemberAttribute()]
        Rectangle,

        [EnumMemberAttribute()]
        ErrorText,

        [EnumMemberAttribute()]
        CategoryButton,

        [EnumMemberAttribute()]
        SpecialAnswerButton,

        [EnumMemberAttribute()]
        SuppressButton,

        [EnumMemberAttribute()]
        SetTextBox,

        [EnumMemberAttribute()]
        EnumerationTextBox,

        [EnumMemberAttribute()]
        NumberSlider,

        [EnumMemberAttribute()]
        LookupTextBox,

        [EnumMemberAttribute()]
        IndexControl,

        [EnumMemberAttribute()]
        LanguageButton,

        [EnumMemberAttribute()]
        ParallelButton,

        [EnumMemberAttribute()]
        IndexItemButton,

        [EnumMemberAttribute()]
        GroupErrorText,

        [EnumMemberAttribute()]
        PageErrorText,

        [EnumMemberAttribute()]
        GroupSuppressButton,

        [EnumMemberAttribute()]
        PageSuppressButton,
    }
    #endregion

    #region Interfaces
    /// <summary>
    /// Minimum contract for any control. Placement and identity are plain properties, while the
    /// five layout values and the background are exposed only through bool-returning queries with
    /// out parameters. That lets an implementation report a value as absent rather than invent a
    /// default.
    /// </summary>
    public interface IBaseControl : IHasBackgroundDefined
    {
        /// <summary>
        /// RowIndex, ColumnIndex, RowSpan and ColSpan are plain ints with no stated range. Nothing
        /// in these interfaces checks them against a grid's Rows or Columns arrays.
        /// </summary>
        int RowIndex
        {
            get;
            set;
        }

        int ColumnIndex
        {
            get;
            set;
        }

        int RowSpan
        {
            get;
            set;
        }

        int ColSpan
        {
            get;
            set;
        }

        /// <summary>
        /// Settable string with no uniqueness rule expressed here.
        /// </summary>
        string ID
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike alignment, size and margin, visibility is a mandatory property and has no Defined
        /// query.
        /// </summary>
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Visibility Visibility
        {
            get;
            set;
        }

        /// <summary>
        /// Each Defined method in this interface has a settable counterpart in
        /// IBaseControlExplicit. The bool result and the out value let a caller test and read in
        /// one call. The parameter name spelling is part of the signature only for named-argument
        /// callers.
        /// </summary>
        bool HorizontalAlignmentDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment aligment);

        bool VerticalAlignmentDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment aligment);

        bool HeightDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit height);

        bool WidthDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit width);

        /// <summary>
        /// Margin is a Thickness, the same layout type used by IHasTextMargin and IHasBorderWidth2.
        /// </summary>
        bool MarginDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness margin);
    }

    /// <summary>
    /// Adds settable properties for exactly the five values IBaseControl exposes through Defined
    /// methods: HorizontalAlignment, VerticalAlignment, Height, Margin and Width. It also adds
    /// IHasGetBackground. The base list repeats interfaces already inherited through IBaseControl,
    /// and C# merges the repeats, so each member is implemented once.
    /// </summary>
    public interface IBaseControlExplicit : IBaseControl, IHasBackgroundDefined, IHasGetBackground
    {
        /// <summary>
        /// The non-nullable property type means the explicit interface always yields some
        /// alignment, while HorizontalAlignmentDefined can still report the value as unset.
        /// </summary>
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment HorizontalAlignment
        {
            get;
            set;
        }

        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment VerticalAlignment
        {
            get;
            set;
        }

        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit Height
        {
            get;
            set;
        }

        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness Margin
        {
            get;
            set;
        }

        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Unit Width
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Combines the category-control base with base placement and a category reference getter. It
    /// adds only a string-to-string text table.
    /// </summary>
    public interface ICategoryCheckBox : ICategoryControl, IBaseControl, IHasBackgroundDefined, PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetCategoryReference
    {
        /// <summary>
        /// Same shape as IInputControl.SystemTexts. The default Dictionary comparer is ordinal and
        /// case-sensitive, keys are unique, and the indexer throws for a missing key, so readers
        /// use TryGetValue. The property is settable and can hold null.
        /// </summary>
        Dictionary<string, string> SystemTexts
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Error text bound to a data value reference, with font and horizontal text alignment. Unlike
    /// IRouteItemsErrorText, it does not inherit the vertical text alignment query.
    /// </summary>
    public interface IErrorTextControl : IErrorControl, IBaseControl, IHasBackgroundDefined, PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText, PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetDataValueReference, IHasFont, IHasGetHorizontalTextAlignment
    {
        /// <summary>
        /// An array of filters, so it may be empty or null. Ordering and duplicates are not
        /// constrained here.
        /// </summary>
        global::PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement.ErrorKindFilter[] ErrorKindFilter
        {
            get;
            set;
        }

        /// <summary>
        /// AnswerInfoText exists only on this error control. RouteErrorText also appears on
        /// IRouteItemsErrorText.
        /// </summary>
        string AnswerInfoText
        {
            get;
            set;
        }

        string RouteErrorText
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Container whose layout is described by separate column and row definitions. Children are
    /// returned as IBaseControl, whose RowIndex and ColumnIndex members carry placement.
    /// </summary>
    public interface IGrid : IControlContainer, IBaseControl, IHasBackgroundDefined
    {
        /// <summary>
        /// GridUnit arrays for columns and rows. Their lengths are not tied to any child's indexes
        /// or spans by these interfaces.
        /// </summary>
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnit[] Columns
        {
            get;
            set;
        }

        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridUnit[] Rows
        {
            get;
            set;
        }

        /// <summary>
        /// Returns a lazy-capable sequence. Callers that enumerate twice may get work repeated, so
        /// materialize it if needed.
        /// </summary>
        IEnumerable<IBaseControl> GetChildren();
    }

    /// <summary>
    /// Route-item error text narrowed to a group by a GroupReference. ErrorKindFilter,
    /// RouteErrorText and IncludeGroupErrors come from IRouteItemsErrorText.
    /// </summary>
    public interface IGroupErrorText : IRouteItemsErrorText, IBaseControl, IHasBackgroundDefined, PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText, IHasFont, IHasGetHorizontalTextAlignment, IHasVerticalTextAlignmentDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.DataEntry.GroupReference Reference
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Same base list as IInvolvedFieldsControl. The two differ only in whether Reference points at
    /// a group or a field, each using the 201603 reference types.
    /// </summary>
    public interface IGroupInvolvedFieldsControl : IBaseInvolvedFieldsControl, IBaseControl, IHasBackgroundDefined, IHasFont, IHasFontName, IHasGetHorizontalTextAlignment
    {
        global::PritaNor.Blaise.Runtime.DataContract.DataEntry.GroupReference201603 Reference
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Route-item suppress button bound to a group. It has the same bases as
    /// IRouteItemsSuppressButton plus a GroupReference, which is the non-201603 group reference
    /// type also used by IGroupErrorText.
    /// </summary>
    public interface IGroupSuppressButton : IRouteItemsSuppressButton, IBindableButton, IBaseButton, IBaseControl, IHasBackgroundDefined, IHasBorderColorDefined, IHasGetHorizontalTextAlignment, IHasTextMarginDefined, PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText, IHasBorderWidthDefined, IHasCornerRadiusDefined, IHasVerticalTextAlignmentDefined, IHasFont
    {
        global::PritaNor.Blaise.Runtime.DataContract.DataEntry.GroupReference Reference
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Two free-form names recording which template target and placeholder kind were applied.
    /// Neither is validated here.
    /// </summary>
    public interface IHasAppliedTemplateInfo
    {
        string TemplateTargetName
        {
            get;
            set;
        }

        string PlaceholderKindName
        {
            get;
            set;
        }
    }

    public interface IHasAutoEnter
    {
        bool AutoEnter
        {
            get;
            set;
        }
    }

    public interface IHasAutoPlay
    {
        bool AutoPlay
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Settable Brush background. The Brush type differs from IHasBackground2's Brush2, so both
    /// cannot be implicitly implemented by one class with one property named Background. Readers
    /// that need either should use IHasGetBackground.
    /// </summary>
    public interface IHasBackground : IHasGetBackground, IHasBackgroundDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Brush Background
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Brush2 variant of the background. It shares IHasGetBackground and IHasBackgroundDefined with
    /// IHasBackground.
    /// </summary>
    public interface IHasBackground2 : IHasGetBackground, IHasBackgroundDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Brush2 Background
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Root query for backgrounds, inherited by IBaseControl, so every control exposes it. The out
    /// type is the IBrush abstraction rather than a concrete brush.
    /// </summary>
    public interface IHasBackgroundDefined
    {
        bool BackgroundDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.IBrush brush);
    }

    /// <summary>
    /// Settable border colour over the Defined query. The composite button interfaces inherit only
    /// the query side.
    /// </summary>
    public interface IHasBorderColor : IHasBorderColorDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color BorderColor
        {
            get;
            set;
        }
    }

    public interface IHasBorderColorDefined
    {
        bool BorderColorDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color borderColor);
    }

    /// <summary>
    /// Integer border width. It does not extend IHasBorderWidthDefined, whose out value is a
    /// Thickness, so this variant has no Defined query.
    /// </summary>
    public interface IHasBorderWidth
    {
        int BorderWidth
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Thickness-based border width that does extend the query. It is the one whose type matches
    /// BorderWidthDefined.
    /// </summary>
    public interface IHasBorderWidth2 : IHasBorderWidthDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness BorderWidth
        {
            get;
            set;
        }
    }

    public interface IHasBorderWidthDefined
    {
        bool BorderWidthDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness borderWidth);
    }

    /// <summary>
    /// Pairs a style name with per-property style entries. The array may be empty or null, and
    /// nothing here links entries to ControlStyleName.
    /// </summary>
    public interface IHasControlStyleName
    {
        string ControlStyleName
        {
            get;
            set;
        }

        global::PritaNor.Blaise.Runtime.DataContract.Resource.PropertyStyle[] StylableProperties
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Follows the same pairing as border colour: settable CornerRadius over CornerRadiusDefined.
    /// </summary>
    public interface IHasCornerRadius : IHasCornerRadiusDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.CornerRadius CornerRadius
        {
            get;
            set;
        }
    }

    public interface IHasCornerRadiusDefined
    {
        bool CornerRadiusDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.CornerRadius cornerRadius);
    }

    /// <summary>
    /// Get-only at interface level, but the returned array's elements can still be replaced by a
    /// caller, since arrays are mutable. Readers should go through GetCustomProperties for a
    /// version-neutral view.
    /// </summary>
    public interface IHasCustomProperties : IHasGetCustomProperties
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomProperty2[] CustomProperties
        {
            get;
        }
    }

    /// <summary>
    /// CustomProperty201606 variant. A class implementing both this and IHasCustomProperties needs
    /// explicit implementation, because both declare CustomProperties with different types.
    /// </summary>
    public interface IHasCustomProperties201606 : IHasGetCustomProperties
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.CustomProperty201606[] CustomProperties
        {
            get;
        }
    }

    /// <summary>
    /// Property named Appearance, as in IHasTimeControlAppearance but with a different type. A
    /// single class implementing both must implement at least one explicitly.
    /// </summary>
    public interface IHasDateControlAppearance
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.DateControlAppearance Appearance
        {
            get;
            set;
        }
    }

    public interface IHasDayFilter
    {
        string DayFilter
        {
            get;
            set;
        }
    }

    public interface IHasDescriptionText
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText DescriptionText
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Array of dates. Together with EnabledDays, DayFilter, MinDate and MaxDate it forms a set of
    /// date constraints, none of which these interfaces reconcile with the others.
    /// </summary>
    public interface IHasDisabledDays
    {
        DateTime[] DisabledDays
        {
            get;
            set;
        }
    }

    public interface IHasEnabled
    {
        bool Enabled
        {
            get;
            set;
        }
    }

    public interface IHasEnabledDays
    {
        DateTime[] EnabledDays
        {
            get;
            set;
        }
    }

    public interface IHasExcludeSpecialAnswers
    {
        bool ExcludeSpecialAnswers
        {
            get;
            set;
        }
    }

    /// <summary>
    /// FontInfo object. IHasFontName carries a separate string name, and the same object-plus-name
    /// split recurs for tool tips and watermarks.
    /// </summary>
    public interface IHasFont
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo Font
        {
            get;
            set;
        }
    }

    public interface IHasFontName
    {
        string FontName
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Version-neutral background getter returning IBrush, so readers need not know whether the
    /// control holds a Brush or a Brush2.
    /// </summary>
    public interface IHasGetBackground : IHasBackgroundDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.IBrush GetBackground();
    }

    /// <summary>
    /// Returns the ICustomProperty abstraction over either custom property array variant.
    /// </summary>
    public interface IHasGetCustomProperties
    {
        IEnumerable<global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.ICustomProperty> GetCustomProperties();
    }

    /// <summary>
    /// Nullable return, so null is a possible answer. IHasHorizontalTextAlignment still exposes its
    /// value through this nullable signature.
    /// </summary>
    public interface IHasGetHorizontalTextAlignment
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment? GetHorizontalTextAlignment();
    }

    /// <summary>
    /// Common read path for every IHasOnValueChanged variant. It returns the IHasGetActions
    /// abstraction instead of one of the concrete handler types.
    /// </summary>
    public interface IHasGetOnValueChanged
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.IHasGetActions GetOnValueChanged();
    }

    /// <summary>
    /// Common read path for the RichTextItem, RichTextItem3 and RichTextItem4 arrays, returned as
    /// IRichTextItem[].
    /// </summary>
    public interface IHasGetRichTextItems
    {
        global::PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IRichTextItem[] GetRichTextItems();
    }

    /// <summary>
    /// Returns IRichText regardless of whether the control stores RichText4 or RichText5.
    /// </summary>
    public interface IHasGetToolTip
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IRichText GetToolTip();
    }

    public interface IHasGetToolTipItems
    {
        global::PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IRichTextItem[] GetToolTipItems();
    }

    /// <summary>
    /// Three settable grid-line values matching the three Defined queries one-to-one: GridLines,
    /// GridLineColor and GridLineWidth.
    /// </summary>
    public interface IHasGridLines : IHasGridLinesDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridType GridLines
        {
            get;
            set;
        }

        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color GridLineColor
        {
            get;
            set;
        }

        int GridLineWidth
        {
            get;
            set;
        }
    }

    public interface IHasGridLinesDefined
    {
        bool GridLinesDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.GridType gridLines);

        bool GridLineColorDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color color);

        bool GridLineWidthDefined(out int width);
    }

    /// <summary>
    /// Non-nullable property, but the inherited getter method returns a nullable value, and the
    /// inherited setter takes a non-nullable one.
    /// </summary>
    public interface IHasHorizontalTextAlignment : IHasHorizontalTextAlignmentBase, IHasGetHorizontalTextAlignment
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment HorizontalTextAlignment
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Setter takes a non-nullable alignment, so code holding only this base interface can set a
    /// value but cannot clear it. Clearing needs IHasNullableHorizontalTextAlignment's property.
    /// </summary>
    public interface IHasHorizontalTextAlignmentBase : IHasGetHorizontalTextAlignment
    {
        void SetHorizontalTextAlignment(global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment value);
    }

    /// <summary>
    /// Matches INumberSlider.LabelInterval, but INumberSlider does not inherit this query, nor the
    /// thumb, tick or track queries.
    /// </summary>
    public interface IHasLabelIntervalDefined
    {
        bool LabelIntervalDefined(out double labelInterval);
    }

    /// <summary>
    /// Nullable, so no upper bound is representable. Nothing in these interfaces requires MaxDate
    /// to be on or after MinDate.
    /// </summary>
    public interface IHasMaxDate
    {
        DateTime? MaxDate
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Plain int, so zero and negative values are representable. No range is stated here.
    /// </summary>
    public interface IHasMaximumResultCount
    {
        int MaximumResultCount
        {
            get;
            set;
        }
    }

    public interface IHasMinDate
    {
        DateTime? MinDate
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Nullable variant of the text alignment property. It is the only interface here through which
    /// the alignment can be set back to null.
    /// </summary>
    public interface IHasNullableHorizontalTextAlignment : IHasHorizontalTextAlignmentBase, IHasGetHorizontalTextAlignment
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment? HorizontalTextAlignment
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Six variants, including this one, differ only in the ActionsEventHandler type of
    /// OnValueChanged. A class can implicitly implement only one, and all of them feed the shared
    /// GetOnValueChanged.
    /// </summary>
    public interface IHasOnValueChanged : IHasGetOnValueChanged
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler4 OnValueChanged
        {
            get;
            set;
        }
    }

    public interface IHasOnValueChanged2 : IHasGetOnValueChanged
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler5 OnValueChanged
        {
            get;
            set;
        }
    }

    public interface IHasOnValueChanged201511 : IHasGetOnValueChanged
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler201511 OnValueChanged
        {
            get;
            set;
        }
    }

    public interface IHasOnValueChanged201603 : IHasGetOnValueChanged
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler201603 OnValueChanged
        {
            get;
            set;
        }
    }

    public interface IHasOnValueChanged201606 : IHasGetOnValueChanged
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler201606 OnValueChanged
        {
            get;
            set;
        }
    }

    public interface IHasOnValueChanged3 : IHasGetOnValueChanged
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.EventHandling.ActionsEventHandler6 OnValueChanged
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Typed as string rather than char, so consumers must handle null, empty and multi-character
    /// values.
    /// </summary>
    public interface IHasPasswordChar
    {
        string PasswordChar
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Five RichText variants share the property name Text with different types. Readers use the
    /// inherited getter from IHasGetText instead.
    /// </summary>
    public interface IHasRichText : PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText Text
        {
            get;
            set;
        }
    }

    public interface IHasRichText2 : PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText2 Text
        {
            get;
            set;
        }
    }

    public interface IHasRichText3 : PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText3 Text
        {
            get;
            set;
        }
    }

    public interface IHasRichText4 : PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText4 Text
        {
            get;
            set;
        }
    }

    public interface IHasRichText5 : PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText5 Text
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Settable item arrays come in three variants by element type. GetRichTextItems exposes each
    /// of them through the common IRichTextItem element interface.
    /// </summary>
    public interface IHasRichTextItems : IHasGetRichTextItems
    {
        global::PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.RichTextItem[] RichTextItems
        {
            get;
            set;
        }
    }

    public interface IHasRichTextItems3 : IHasGetRichTextItems
    {
        global::PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.RichTextItem3[] RichTextItems
        {
            get;
            set;
        }
    }

    public interface IHasRichTextItems4 : IHasGetRichTextItems
    {
        global::PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.RichTextItem4[] RichTextItems
        {
            get;
            set;
        }
    }

    public interface IHasScreenReaderText
    {
        string ScreenReaderText
        {
            get;
            set;
        }
    }

    /// <summary>
    /// StringItem array, an alternative shape to IHasScreenReaderText's single string. Nothing here
    /// relates the two.
    /// </summary>
    public interface IHasScreenReaderTextItems
    {
        StringItem[] ScreenReaderTextItems
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Per-axis visibility with matching per-axis Defined queries. IHasScrollBars is a separate
    /// single-value shape.
    /// </summary>
    public interface IHasScrollBarVisibility : IHasScrollBarVisibilityDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.ScrollBarVisibility HorizontalScrollBar
        {
            get;
            set;
        }

        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.ScrollBarVisibility VerticalScrollBar
        {
            get;
            set;
        }
    }

    public interface IHasScrollBarVisibilityDefined
    {
        bool HorizontalScrollBarDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.ScrollBarVisibility horizontalScrollBar);

        bool VerticalScrollBarDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.ScrollBarVisibility verticalScrollBar);
    }

    public interface IHasScrollBars
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.ScrollBars ScrollBars
        {
            get;
            set;
        }
    }

    public interface IHasShowHeaders
    {
        bool ShowHeaders
        {
            get;
            set;
        }
    }

    public interface IHasSource
    {
        string Source
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Two independent colours for alternating rows, with no Defined query, so both are always
    /// present on an implementer.
    /// </summary>
    public interface IHasStriping
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color OddRowColor
        {
            get;
            set;
        }

        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color EvenRowColor
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Plain int with no ordering or uniqueness rule across controls expressed here.
    /// </summary>
    public interface IHasTabIndex
    {
        int TabIndex
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Settable text margin over TextMarginDefined. The composite button interfaces inherit only
    /// the query.
    /// </summary>
    public interface IHasTextMargin : IHasTextMarginDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness TextMargin
        {
            get;
            set;
        }
    }

    public interface IHasTextMarginDefined
    {
        bool TextMarginDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Thickness textMargin);
    }

    /// <summary>
    /// Thumb size query as a double. The slider's ThumbSize property is a separate, unrelated
    /// member as far as the type system is concerned.
    /// </summary>
    public interface IHasThumbSizeDefined
    {
        bool ThumbSizeDefined(out double thumbSize);
    }

    public interface IHasTicksPerIntervalDefined
    {
        bool TicksPerIntervalDefined(out int ticksPerInterval);
    }

    /// <summary>
    /// Conflicts by name with IHasDateControlAppearance.Appearance, as noted there.
    /// </summary>
    public interface IHasTimeControlAppearance
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.TimeControlAppearance Appearance
        {
            get;
            set;
        }
    }

    /// <summary>
    /// RichText4 and RichText5 tool tip variants both feed GetToolTip's IRichText result.
    /// </summary>
    public interface IHasToolTip4 : IHasGetToolTip
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText4 ToolTip
        {
            get;
            set;
        }
    }

    public interface IHasToolTip5 : IHasGetToolTip
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText5 ToolTip
        {
            get;
            set;
        }
    }

    /// <summary>
    /// FontInfo for tool tips, alongside the separate string in IHasToolTipFontName.
    /// </summary>
    public interface IHasToolTipFont
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo ToolTipFont
        {
            get;
            set;
        }
    }

    public interface IHasToolTipFontName
    {
        string ToolTipFontName
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Only a RichTextItem4 variant exists for tool tip items. It is read generically through
    /// GetToolTipItems.
    /// </summary>
    public interface IHasToolTipItems4 : IHasGetToolTipItems
    {
        global::PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.RichTextItem4[] ToolTipItems
        {
            get;
            set;
        }
    }

    public interface IHasTrackSizeDefined
    {
        bool TrackSizeDefined(out double trackSize);
    }

    public interface IHasURI
    {
        string URI
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Settable vertical text alignment over VerticalTextAlignmentDefined, which many button and
    /// error interfaces inherit alone.
    /// </summary>
    public interface IHasVerticalTextAlignment : IHasVerticalTextAlignmentDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment VerticalTextAlignment
        {
            get;
            set;
        }
    }

    public interface IHasVerticalTextAlignmentDefined
    {
        bool VerticalTextAlignmentDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment alignment);
    }

    public interface IHasWaterMarkFontName
    {
        string WatermarkFontName
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Watermark text and its FontInfo. The string font name lives separately in
    /// IHasWaterMarkFontName, whose type name and property name spell the word differently.
    /// </summary>
    public interface IHasWatermark
    {
        string Watermark
        {
            get;
            set;
        }

        global::PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo.FontInfo WatermarkFont
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Bindable button bound to a SectionReference2. ILanguageButton and IParallelButton share this
    /// exact base list and differ only in the reference type. None of the three includes IHasFont.
    /// </summary>
    public interface IIndexItemButton : IBindableButton, IBaseButton, IBaseControl, IHasBackgroundDefined, IHasBorderColorDefined, IHasGetHorizontalTextAlignment, IHasTextMarginDefined, PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText, IHasBorderWidthDefined, IHasCornerRadiusDefined, IHasVerticalTextAlignmentDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.DataEntry.SectionReference2 Reference
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Base for value-entry controls: placement, font and a data value reference getter, plus the
    /// same SystemTexts table shape as ICategoryCheckBox.
    /// </summary>
    public interface IInputControl : IBaseControl, IHasBackgroundDefined, IHasFont, PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetDataValueReference
    {
        Dictionary<string, string> SystemTexts
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Field counterpart of IGroupInvolvedFieldsControl, referencing a FieldReference201603.
    /// </summary>
    public interface IInvolvedFieldsControl : IBaseInvolvedFieldsControl, IBaseControl, IHasBackgroundDefined, IHasFont, IHasFontName, IHasGetHorizontalTextAlignment
    {
        PritaNor.Blaise.Runtime.DataContract.DataEntry.FieldReference201603 Reference
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Same shape as IIndexItemButton, but bound to a LanguageReference2.
    /// </summary>
    public interface ILanguageButton : IBindableButton, IBaseButton, IBaseControl, IHasBackgroundDefined, IHasBorderColorDefined, IHasGetHorizontalTextAlignment, IHasTextMarginDefined, PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText, IHasBorderWidthDefined, IHasCornerRadiusDefined, IHasVerticalTextAlignmentDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.DataEntry.LanguageReference2 Reference
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Shape with an orientation. Stroke settings come from IShape's Defined queries.
    /// </summary>
    public interface ILine : IShape, IBaseControl, IHasBackgroundDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Orientation Orientation
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Slider input with plain, non-optional settings. Double and int values carry no range here,
    /// so zero or negative intervals and sizes are representable.
    /// </summary>
    public interface INumberSlider : IInputControl, IBaseControl, IHasBackgroundDefined, IHasFont, PritaNor.Blaise.Runtime.DataContract.DataEntry.IHasGetDataValueReference
    {
        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Orientation Orientation
        {
            get;
            set;
        }

        global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.TickPlacement TickPlacement
        {
            get;
            set;
        }

        double LabelInterval
        {
            get;
            set;
        }

        int TicksPerInterval
        {
            get;
            set;
        }

        double ThumbSize
        {
            get;
            set;
        }

        double TrackSize
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Container with a single child, unlike IGrid's sequence. It also exposes border colour and
    /// width queries, which IGrid does not.
    /// </summary>
    public interface IPanel : IControlContainer, IBaseControl, IHasBackgroundDefined, IHasBorderColorDefined, IHasBorderWidthDefined
    {
        bool IsUpdatePanel
        {
            get;
            set;
        }

        /// <summary>
        /// Returns one control. Whether it can be null is not stated by this interface.
        /// </summary>
        IBaseControl GetChild();
    }

    /// <summary>
    /// Same shape as IIndexItemButton, but bound to a ParallelReference2.
    /// </summary>
    public interface IParallelButton : IBindableButton, IBaseButton, IBaseControl, IHasBackgroundDefined, IHasBorderColorDefined, IHasGetHorizontalTextAlignment, IHasTextMarginDefined, PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText, IHasBorderWidthDefined, IHasCornerRadiusDefined, IHasVerticalTextAlignmentDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.DataEntry.ParallelReference2 Reference
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Uses the unversioned FieldReference, unlike IInvolvedFieldsControl's FieldReference201603.
    /// </summary>
    public interface IResponseControl : IBaseControl, IHasBackgroundDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.DataEntry.FieldReference Reference
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Named text item. GetRichTextItems and GetToolTipItems return arrays of this interface.
    /// </summary>
    public interface IRichTextItem : PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText
    {
        string Name
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Error text over route items. It adds vertical text alignment, but unlike IErrorTextControl
    /// it has no data value reference and no AnswerInfoText.
    /// </summary>
    public interface IRouteItemsErrorText : IBaseControl, IHasBackgroundDefined, PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText, IHasFont, IHasGetHorizontalTextAlignment, IHasVerticalTextAlignmentDefined
    {
        global::PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement.ErrorKindFilter[] ErrorKindFilter
        {
            get;
            set;
        }

        string RouteErrorText
        {
            get;
            set;
        }

        /// <summary>
        /// Also declared on IRouteItemsSuppressButton. The two declarations are independent, so a
        /// class implementing both interfaces satisfies both with one property.
        /// </summary>
        bool IncludeGroupErrors
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Bindable button with font, a check name and a group-error switch. IGroupSuppressButton
    /// narrows it to one group.
    /// </summary>
    public interface IRouteItemsSuppressButton : IBindableButton, IBaseButton, IBaseControl, IHasBackgroundDefined, IHasBorderColorDefined, IHasGetHorizontalTextAlignment, IHasTextMarginDefined, PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IHasGetText, IHasBorderWidthDefined, IHasCornerRadiusDefined, IHasVerticalTextAlignmentDefined, IHasFont
    {
        /// <summary>
        /// Free-form string, with no format or matching rule expressed here.
        /// </summary>
        string CheckName
        {
            get;
            set;
        }

        bool IncludeGroupErrors
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Stroke settings are query-only, with no settable counterparts in this set of interfaces. A
    /// caller must check each bool before relying on the out value.
    /// </summary>
    public interface IShape : IBaseControl, IHasBackgroundDefined
    {
        bool StrokeWidthDefined(out int strokeWidth);

        bool StrokeColorDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color strokeColor);

        bool StrokeStyleDefined(out global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.LineStyle strokeStyle);
    }
    #endregion
}
