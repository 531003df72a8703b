/*
 * Defines three parallel abstract base classes for serializable page controls, each bound to its
 * own data-contract XML namespace, so a payload written under one namespace only deserializes into
 * the matching class family. Each class carries the same grid placement, alignment, size,
 * background and accessibility members. Each also implements the same small accessor interfaces,
 * so code that reads controls through those interfaces can treat all three alike. BaseControl7
 * adds a tooltip font, a custom-property accessor and a Maximize pass over the tooltip.
 * BaseControl8 keeps all of that and adds two template name strings. Concrete controls derive from
 * one class, supply Kind, and are found by the serializer through the KnownType lists.
 */
namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
    using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
    using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
    using PritaNor.Blaise.Runtime.DataContract.Resource;
    using PritaNor.Blaise.Runtime.DataContract.Rules;
    using System.Collections.Generic;

    using System.Diagnostics.CodeAnalysis;
    using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
    using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
    using HorizontalAlignment = PritaNor.Blaise.Runtime.DataContract.Layout.Types.HorizontalAlignment;
    using VerticalAlignment = PritaNor.Blaise.Runtime.DataContract.Layout.Types.VerticalAlignment;

    // The KnownType list lets DataContractSerializer read a derived control from a member declared
    // as BaseControl6. A concrete type missing from the list fails to deserialize with a
    // SerializationException. Changing the Namespace value changes the element namespace the
    // serializer expects, so payloads already written would no longer match.
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2014/09")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryButton6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryCheckBox6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryControl6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryRadioButton6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ClassificationControl6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DateControl6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DropDownList6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EnumerationTextBox6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ErrorTextControl6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(InputControl6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LookupControl6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LookupTextBox6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NumberSlider6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NumberTextBox6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Panel6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ResponseControl6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SetTextBox6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerButton6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerCheckBox6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerControl6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerRadioButton6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StringTextBox6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SuppressButton6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimeControl6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BindableButton6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ControlContainer6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Grid6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IndexControl6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IndexItemButton6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LanguageButton6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LanguageSelector6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ParallelButton6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ParallelTabs6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ActionsControl6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Button6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(HyperLink6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ImageControl6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UriControl6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Ellipse6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Line6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Rectangle6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Shape6))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TextControl6))]
    public abstract class BaseControl6 : IBaseControlExplicit, IBaseControl, IHasBackgroundDefined, IHasGetBackground, IHasEnabled, IHasScreenReaderText, IHasGetToolTip, IHasBackground2
    {
        // Kind has no DataMember attribute, so it is never written or read. After deserialization
        // it comes from the runtime type chosen through the known types, not from the payload.
        public abstract ControlKind4 Kind { get; }

        // No Name or Order is given on any member, so each one is serialized under its property
        // name, in alphabetical order. Renaming a property therefore changes the wire format. The
        // serializer runs no constructors, so a member absent from a payload keeps its type
        // default, here 0.
        [System.Runtime.Serialization.DataMemberAttribute]
        public int RowIndex { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int ColumnIndex { get; set; }

        // A payload that omits RowSpan or ColSpan yields 0, not 1, and that zero reaches layout
        // code unchanged because nothing here clamps it.
        [System.Runtime.Serialization.DataMemberAttribute]
        public int RowSpan { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int ColSpan { get; set; }

        // HorizontalAlignmentDefined below treats this value as always defined. An alignment left
        // out of the payload is applied as the type's default value, the same as one set
        // explicitly.
        [System.Runtime.Serialization.DataMemberAttribute]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public VerticalAlignment VerticalAlignment { get; set; }

        // Background is stored as the concrete Brush2 but handed out as IBrush by GetBackground.
        // Null means no background, which BackgroundDefined reports as false.
        [System.Runtime.Serialization.DataMemberAttribute]
        public Brush2 Background { get; set; }

        // A null Height means no height was given. HeightDefined turns that into a false result so
        // callers can fall back to their own sizing.
        [System.Runtime.Serialization.DataMemberAttribute]
        public Unit Height { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Thickness Margin { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Visibility Visibility { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Unit Width { get; set; }


        // ID is a plain string with no uniqueness or format check here, and it is null when the
        // payload omits it.
        [System.Runtime.Serialization.DataMemberAttribute]
        public string ID { get; set; }

        // A payload without this member deserializes to false, so the control comes out disabled
        // unless the sender wrote true.
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool Enabled { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string ScreenReaderText { get; set; }

        // ToolTip is typed to the RichText6 class. GetToolTip exposes it as IRichText so interface
        // callers need not know the concrete class.
        [System.Runtime.Serialization.DataMemberAttribute]
        public RichText6 ToolTip { get; set; }

        // The array stays null when absent. Unlike the next two classes, this one offers no
        // IEnumerable accessor, so callers read the property directly and must check for null.
        [System.Runtime.Serialization.DataMemberAttribute]
        public CustomProperty[] CustomProperties { get; set; }

        // Returns the stored reference unchanged, so the result is null when no tooltip was set.
        public IRichText GetToolTip()
        {
            return this.ToolTip;
        }

        // Widens Brush2 to IBrush with no copy or default, so a null Background comes back as
        // null.
        public IBrush GetBackground()
        {
            return this.Background;
        }

        // Try-style accessor built on GetBackground: brush is always assigned, and the result is
        // true exactly when it is not null. For example, an unset Background gives brush null and
        // false.
        public bool BackgroundDefined(out IBrush brush)
        {
            brush = GetBackground();
            return brush != null;
        }

        // Always returns true, unlike the size and margin checks, because an alignment value is
        // present even when never set. As a result, callers cannot tell an omitted alignment from
        // an explicit default one.
        public bool HorizontalAlignmentDefined(out HorizontalAlignment aligment)
        {
            aligment = HorizontalAlignment;
            return true;
        }

        // Same always-true rule as the horizontal case.
        public bool VerticalAlignmentDefined(out VerticalAlignment aligment)
        {
            aligment = VerticalAlignment;
            return true;
        }

        // The out value is assigned on both paths, so on a false result it holds null rather than
        // a usable unit.
        public bool HeightDefined(out Unit height)
        {
            height = Height;
            return height != null;
        }

        // Mirrors HeightDefined: false exactly when Width is null.
        public bool WidthDefined(out Unit width)
        {
            width = Width;
            return width != null;
        }

        // Returns false when Margin is null, so a missing margin is reported as undefined and
        // never as a zero thickness.
        public bool MarginDefined(out Thickness margin)
        {
            margin = Margin;
            return margin != null;
        }
    }
    // Same role as the list on BaseControl6, for this class's own namespace. Besides the types
    // ending in 7, it registers six error-text and suppress-button types whose names carry no
    // number. Each of them must stay listed here to be readable through a BaseControl7 member.
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2014/12")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryButton7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryCheckBox7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryControl7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryRadioButton7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ClassificationControl7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DateControl7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DropDownList7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EnumerationTextBox7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ErrorTextControl7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(InputControl7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LookupControl7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LookupTextBox7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NumberSlider7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NumberTextBox7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Panel7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ResponseControl7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SetTextBox7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerButton7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerCheckBox7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerControl7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerRadioButton7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StringTextBox7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SuppressButton7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimeControl7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BindableButton7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ControlContainer7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Grid7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IndexControl7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IndexItemButton7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LanguageButton7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LanguageSelector7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ParallelButton7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ParallelTabs7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ActionsControl7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Button7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(HyperLink7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ImageControl7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UriControl7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Ellipse7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Line7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Rectangle7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Shape7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TextControl7))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RouteItemsErrorText))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GroupErrorText))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PageErrorText))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RouteItemsSuppressButton))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GroupSuppressButton))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PageSuppressButton))]
    public abstract class BaseControl7 : IBaseControlExplicit, IBaseControl, IHasBackgroundDefined, IHasGetBackground, IHasEnabled, IHasScreenReaderText, IHasGetToolTip, IHasCustomProperties, IHasGetCustomProperties, IHasBackground2, IHasToolTipFont, IHasMaximize
    {
        // Kind uses ControlKind5 rather than ControlKind4, so code that inspects Kind handles each
        // class family's kind type separately.
        public abstract ControlKind5 Kind { get; }

        // Layout members match BaseControl6 one for one, so the same defaults apply: 0 for a
        // missing index or span.
        [System.Runtime.Serialization.DataMemberAttribute]
        public int RowIndex { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int ColumnIndex { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int RowSpan { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int ColSpan { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public VerticalAlignment VerticalAlignment { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Brush2 Background { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Unit Height { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Thickness Margin { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Visibility Visibility { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Unit Width { get; set; }


        [System.Runtime.Serialization.DataMemberAttribute]
        public string ID { get; set; }

        // As in BaseControl6, an omitted Enabled deserializes as false.
        [System.Runtime.Serialization.DataMemberAttribute]
        public bool Enabled { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string ScreenReaderText { get; set; }

        // ToolTip is typed to RichText7, which supplies the Maximize call used below.
        [System.Runtime.Serialization.DataMemberAttribute]
        public RichText7 ToolTip { get; set; }

        // ToolTipFont is serialized next to the tooltip but independent of it. A font can be
        // present with no tooltip, and Maximize leaves it untouched.
        [System.Runtime.Serialization.DataMemberAttribute]
        public FontInfo ToolTipFont { get; set; }

        // The array uses CustomProperty2, which GetCustomProperties hands out as ICustomProperty
        // through a reference conversion, without building a new collection.
        [System.Runtime.Serialization.DataMemberAttribute]
        public CustomProperty2[] CustomProperties { get; set; }

        // Returns the stored RichText7 as IRichText, so the result is null when no tooltip is set.
        public IRichText GetToolTip()
        {
            return this.ToolTip;
        }

        public IBrush GetBackground()
        {
            return this.Background;
        }

        // Runs the maximize step on the tooltip only when one exists; a null tooltip is skipped,
        // not created. The method is virtual, so an override that does not call this base leaves
        // the tooltip unprocessed.
        public virtual void Maximize()
        {
            if (this.ToolTip != null)
            {
                this.ToolTip.Maximize();
            }
        }

        // Same try-style contract as in BaseControl6: false exactly when GetBackground returns
        // null.
        public bool BackgroundDefined(out IBrush brush)
        {
            brush = GetBackground();
            return brush != null;
        }

        // Always true, so an omitted alignment is used as its default value.
        public bool HorizontalAlignmentDefined(out HorizontalAlignment aligment)
        {
            aligment = HorizontalAlignment;
            return true;
        }

        public bool VerticalAlignmentDefined(out VerticalAlignment aligment)
        {
            aligment = VerticalAlignment;
            return true;
        }

        // Height, width and margin follow the same null-means-undefined rule as in BaseControl6.
        public bool HeightDefined(out Unit height)
        {
            height = Height;
            return height != null;
        }

        public bool WidthDefined(out Unit width)
        {
            width = Width;
            return width != null;
        }

        public bool MarginDefined(out Thickness margin)
        {
            margin = Margin;
            return margin != null;
        }

        // Returns the array itself, not a copy, so a payload without custom properties yields null
        // rather than an empty sequence. Callers must check before enumerating.
        public IEnumerable<ICustomProperty> GetCustomProperties()
        {
            return this.CustomProperties;
        }
    }

    // Registers the known types for the third namespace. Every entry here ends in 8, including the
    // error-text and suppress-button types that BaseControl7 lists without a number.
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://www.blaise.com/dataentry/2015/06")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ActionsControl8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BindableButton8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Button8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryButton8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryCheckBox8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryControl8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CategoryRadioButton8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ClassificationControl8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ControlContainer8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DateControl8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DropDownList8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Ellipse8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EnumerationTextBox8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ErrorTextControl8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GroupErrorText8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GroupSuppressButton8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Grid8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(HyperLink8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ImageControl8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IndexControl8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IndexItemButton8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(InputControl8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LanguageButton8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LanguageSelector8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Line8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LookupControl8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LookupTextBox8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NumberSlider8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(NumberTextBox8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PageErrorText8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PageSuppressButton8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Panel8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ParallelButton8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ParallelTabs8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Rectangle8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ResponseControl8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RouteItemsErrorText8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RouteItemsSuppressButton8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SetTextBox8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Shape8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerButton8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerCheckBox8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerControl8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpecialAnswerRadioButton8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(StringTextBox8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SuppressButton8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TextControl8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimeControl8))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UriControl8))]
    public abstract class BaseControl8 : IBaseControlExplicit, IBaseControl, IHasBackgroundDefined, IHasGetBackground, IHasEnabled, IHasScreenReaderText, IHasGetToolTip, IHasCustomProperties, IHasGetCustomProperties, IHasBackground2, IHasToolTipFont, IHasMaximize, IHasAppliedTemplateInfo
    {
        // Kind switches to ControlKind8. As in the other classes, it is not serialized and comes
        // from the concrete subclass.
        public abstract ControlKind8 Kind { get; }

        // Layout and appearance members repeat BaseControl7 exactly, so the same missing-member
        // defaults apply.
        [System.Runtime.Serialization.DataMemberAttribute]
        public int RowIndex { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int ColumnIndex { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int RowSpan { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public int ColSpan { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public VerticalAlignment VerticalAlignment { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Brush2 Background { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Unit Height { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Thickness Margin { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Visibility Visibility { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public Unit Width { get; set; }


        [System.Runtime.Serialization.DataMemberAttribute]
        public string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public bool Enabled { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public string ScreenReaderText { get; set; }

        // ToolTip is typed to RichText8. Besides ControlKind8, this and the two template strings
        // below are the only data that differ from BaseControl7.
        [System.Runtime.Serialization.DataMemberAttribute]
        public RichText8 ToolTip { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public FontInfo ToolTipFont { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute]
        public CustomProperty2[] CustomProperties { get; set; }

        // TemplateTargetName is a plain string that arrives as null when the payload omits it.
        // Nothing in this class reads it.
        [System.Runtime.Serialization.DataMemberAttribute]
        public string TemplateTargetName { get; set; }

        // PlaceholderKindName is likewise an unchecked string, null when absent.
        [System.Runtime.Serialization.DataMemberAttribute]
        public string PlaceholderKindName { get; set; }

        public IRichText GetToolTip()
        {
            return this.ToolTip;
        }

        public IBrush GetBackground()
        {
            return this.Background;
        }

        // Behaves as in BaseControl7, now on a RichText8 tooltip. Overrides should call this base
        // so the tooltip is still maximized.
        public virtual void Maximize()
        {
            if (this.ToolTip != null)
            {
                this.ToolTip.Maximize();
            }
        }

        // Same try-style background check: true only when a brush is present.
        public bool BackgroundDefined(out IBrush brush)
        {
            brush = GetBackground();
            return brush != null;
        }

        // Both alignment checks still return true unconditionally.
        public bool HorizontalAlignmentDefined(out HorizontalAlignment aligment)
        {
            aligment = HorizontalAlignment;
            return true;
        }

        public bool VerticalAlignmentDefined(out VerticalAlignment aligment)
        {
            aligment = VerticalAlignment;
            return true;
        }

        // Height, width and margin report false exactly when the stored value is null.
        public bool HeightDefined(out Unit height)
        {
            height = Height;
            return height != null;
        }

        public bool WidthDefined(out Unit width)
        {
            width = Width;
            return width != null;
        }

        public bool MarginDefined(out Thickness margin)
        {
            margin = Margin;
            return margin != null;
        }

        // As in BaseControl7, hands back the stored array or null, never an empty sequence.
        public IEnumerable<ICustomProperty> GetCustomProperties()
        {
            return this.CustomProperties;
        }
    }
}
