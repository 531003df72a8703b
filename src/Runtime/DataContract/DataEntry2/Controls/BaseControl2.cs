/*
 * Defines four abstract serializable base classes for data-entry controls. All four share one set
 * of members: grid placement, size, alignment, background, visibility, ID and enabled state. Each
 * class is published under its own data contract namespace and uses KnownType to list its concrete
 * control types, so DataContractSerializer can read a member declared as the base type and build
 * the right subclass. The Defined methods follow a try pattern: they copy a property into the out
 * parameter and report whether a value is present, so layout code can decide whether to apply it.
 * The third and fourth classes add screen reader text and a tool tip that is read back through
 * GetToolTip.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    // The serializer resolves an incoming element to a subclass only if that type appears in this
    // KnownType list, so a new control deriving from BaseControl2 must be added here. Otherwise it
    // fails to deserialize wherever the declared type is the base. The separate namespace keeps
    // these elements apart from the other three classes, which reuse the same member names.
    [DataContract(Namespace = "http://schemas.example/dataentry/2013/09")]
    [KnownType(typeof (ActionsControl2))]
    [KnownType(typeof (IndexControl))]
    [KnownType(typeof (StringTextBox2))]
    [KnownType(typeof (NumberTextBox2))]
    [KnownType(typeof (LookupControl2))]
    [KnownType(typeof (DateControl2))]
    [KnownType(typeof (ClassificationControl2))]
    [KnownType(typeof (InputControl2))]
    [KnownType(typeof (Grid2))]
    [KnownType(typeof (TimeControl2))]
    [KnownType(typeof (ErrorTextControl2))]
    [KnownType(typeof (CategoryRadioButton2))]
    [KnownType(typeof (CategoryCheckBox2))]
    [KnownType(typeof (CategoryControl2))]
    [KnownType(typeof (HyperLink2))]
    [KnownType(typeof (ImageControl2))]
    [KnownType(typeof (UriControl2))]
    [KnownType(typeof (Button2))]
    [KnownType(typeof (DropDownList2))]
    [KnownType(typeof (ResponseControl2))]
    [KnownType(typeof (Panel2))]
    [KnownType(typeof (SpecialAnswerCheckBox2))]
    [KnownType(typeof (LookupTextBox))]
    [KnownType(typeof (NumberSlider))]
    [KnownType(typeof (EnumerationTextBox))]
    [KnownType(typeof (SetTextBox))]
    [KnownType(typeof (SuppressButton2))]
    [KnownType(typeof (SpecialAnswerButton2))]
    [KnownType(typeof (CategoryButton2))]
    [KnownType(typeof (SpecialAnswerControl2))]
    [KnownType(typeof (Line2))]
    [KnownType(typeof (Rectangle2))]
    [KnownType(typeof (Ellipse2))]
    [KnownType(typeof (Shape2))]
    [KnownType(typeof (ParallelTabs2))]
    [KnownType(typeof (LanguageSelector2))]
    [KnownType(typeof (ControlContainer2))]
    [KnownType(typeof (TextControl2))]
    [KnownType(typeof (SpecialAnswerRadioButton2))]
    public abstract class BaseControl2
        : IBaseControlExplicit,
          IBaseControl,
          IHasBackgroundDefined,
          IHasGetBackground,
          IHasEnabled,
          IHasBackground
    {
        // Kind has no DataMember attribute, so it is never written or read. Each concrete control
        // returns its ControlKind2 value from code, and no payload can override it.
        public abstract ControlKind2 Kind { get; }

        // RowIndex and ColumnIndex place the control in a cell of its parent, and RowSpan and
        // ColSpan give how many cells it covers. None of them is range-checked here.
        // DataContractSerializer does not run constructors, so if an element is missing from the
        // payload the int stays 0, and a span of 0 can reach layout code.
        [DataMember]
        public int RowIndex { get; set; }

        [DataMember]
        public int ColumnIndex { get; set; }

        [DataMember]
        public int RowSpan { get; set; }

        [DataMember]
        public int ColSpan { get; set; }

        [DataMember]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        [DataMember]
        public VerticalAlignment VerticalAlignment { get; set; }

        // The contract stores the concrete Brush type. GetBackground and BackgroundDefined hand it
        // out as IBrush for callers that work through the interfaces.
        [DataMember]
        public Brush Background { get; set; }

        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public Thickness Margin { get; set; }

        [DataMember]
        public Visibility Visibility { get; set; }

        [DataMember]
        public Unit Width { get; set; }

        // ID is a plain serialized string with no uniqueness check in this class. It is null if
        // the payload does not carry it.
        [DataMember]
        public string ID { get; set; }

        // Because constructors are not run on deserialization, a payload without this element
        // yields false, which means a disabled control.
        [DataMember]
        public bool Enabled { get; set; }

        #region IHasBackgroundDefined implementation

        // Returns the stored Brush as IBrush, with null meaning that no background was set.
        // BackgroundDefined calls this method instead of reading the property directly.
        public IBrush GetBackground()
        {
            return Background;
        }

        // The out parameter is always assigned. The result is false only when Background is null,
        // which tells the caller to fall back to its own background, for example one from the
        // parent.
        public bool BackgroundDefined(out IBrush brush)
        {
            brush = GetBackground();
            return (brush != null);
        }

        // Unlike the other Defined methods, this one always returns true, so alignment is always
        // treated as set. A caller cannot use it to detect a missing alignment and receives
        // whatever value the property holds.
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

        // Returns false only when Height is null. Any non-null Unit counts as defined, whatever
        // size it describes.
        public bool HeightDefined(out Unit height)
        {
            height = Height;
            return (height != null);
        }

        public bool WidthDefined(out Unit width)
        {
            width = Width;
            return (width != null);
        }

        // Same rule as for Height and Width: a non-null Thickness is reported as defined, and null
        // means the caller keeps its own margin.
        public bool MarginDefined(out Thickness margin)
        {
            margin = Margin;
            return (margin != null);
        }

        #endregion
    }
    
    // BaseControl3 has the same members and Defined logic as BaseControl2, with its own subclass
    // list and namespace. A control type must appear in this list to be read through a
    // BaseControl3 member.
    [DataContract(Namespace = "http://schemas.example/dataentry/2013/12")]
    [KnownType(typeof (IndexControl3))]
    [KnownType(typeof (LookupTextBox3))]
    [KnownType(typeof (NumberSlider3))]
    [KnownType(typeof (ParallelTabs3))]
    [KnownType(typeof (SetTextBox3))]
    [KnownType(typeof (ResponseControl3))]
    [KnownType(typeof (Panel3))]
    [KnownType(typeof (TimeControl3))]
    [KnownType(typeof (StringTextBox3))]
    [KnownType(typeof (NumberTextBox3))]
    [KnownType(typeof (LookupControl3))]
    [KnownType(typeof (DateControl3))]
    [KnownType(typeof (ClassificationControl3))]
    [KnownType(typeof (InputControl3))]
    [KnownType(typeof (Grid3))]
    [KnownType(typeof (ErrorTextControl3))]
    [KnownType(typeof (DropDownList3))]
    [KnownType(typeof (CategoryRadioButton3))]
    [KnownType(typeof (CategoryCheckBox3))]
    [KnownType(typeof (CategoryControl3))]
    [KnownType(typeof (HyperLink3))]
    [KnownType(typeof (EnumerationTextBox3))]    
    [KnownType(typeof (ActionsControl3))]
    [KnownType(typeof (Button3))]
    [KnownType(typeof (ImageControl3))]
    [KnownType(typeof (SpecialAnswerControl3))]
    [KnownType(typeof(SpecialAnswerCheckBox3))]
    [KnownType(typeof(UriControl3))]
    [KnownType(typeof(SuppressButton3))]
    [KnownType(typeof(SpecialAnswerButton3))]
    [KnownType(typeof(SpecialAnswerRadioButton3))]
    [KnownType(typeof(TextControl3))]
    [KnownType(typeof(ControlContainer3))]
    [KnownType(typeof(LanguageSelector3))]
    [KnownType(typeof(Shape3))]
    [KnownType(typeof(Rectangle3))]
    [KnownType(typeof(CategoryButton3))]
    [KnownType(typeof(Line3))]
    [KnownType(typeof(Ellipse3))]
    public abstract class BaseControl3
        : IBaseControlExplicit,
          IBaseControl,
          IHasBackgroundDefined,
          IHasGetBackground,
          IHasEnabled,
          IHasBackground
    {
        // Kind is not serialized and is supplied by each subclass as a ControlKind3 value.
        public abstract ControlKind3 Kind { get; }

        [DataMember]
        public int RowIndex { get; set; }

        [DataMember]
        public int ColumnIndex { get; set; }

        [DataMember]
        public int RowSpan { get; set; }

        [DataMember]
        public int ColSpan { get; set; }

        // HorizontalAlignment and VerticalAlignment are serialized directly, and their Defined
        // methods below report them as always present.
        [DataMember]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        [DataMember]
        public VerticalAlignment VerticalAlignment { get; set; }

        [DataMember]
        public Brush Background { get; set; }

        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public Thickness Margin { get; set; }

        [DataMember]
        public Visibility Visibility { get; set; }

        [DataMember]
        public Unit Width { get; set; }

        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        #region IHasBackgroundDefined implementation

        public IBrush GetBackground()
        {
            return Background;
        }

        // The result is false exactly when Background is null, and brush is assigned either way.
        public bool BackgroundDefined(out IBrush brush)
        {
            brush = GetBackground();
            return (brush != null);
        }

        // Always returns true, so this method never signals a missing horizontal alignment.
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

        // True for any non-null Height, false for null, and height is assigned in both cases.
        public bool HeightDefined(out Unit height)
        {
            height = Height;
            return (height != null);
        }

        public bool WidthDefined(out Unit width)
        {
            width = Width;
            return (width != null);
        }

        // True for any non-null Margin, false for null, and margin is assigned in both cases.
        public bool MarginDefined(out Thickness margin)
        {
            margin = Margin;
            return (margin != null);
        }

        #endregion
    }

    // BaseControl4 adds ScreenReaderText and ToolTip to the shared members and implements the
    // screen reader and tool tip interfaces. Unlike the other three classes, it does not list
    // IHasBackground among its interfaces, although it still carries Background and the background
    // Defined methods.
    [DataContract(Namespace = "http://schemas.example/dataentry/2014/03")]
    [KnownType(typeof(LookupTextBox4))]
    [KnownType(typeof(UriControl4))]
    [KnownType(typeof(IndexControl4))]
    [KnownType(typeof(Button4))]
    [KnownType(typeof(BindableButton4))]
    [KnownType(typeof(LanguageButton4))]
    [KnownType(typeof(ParallelButton4))]
    [KnownType(typeof(HyperLink4))]
    [KnownType(typeof(ActionsControl4))]
    [KnownType(typeof(NumberSlider4))]
    [KnownType(typeof(CategoryRadioButton4))]
    [KnownType(typeof(CategoryCheckBox4))]
    [KnownType(typeof(CategoryControl4))]
    [KnownType(typeof(EnumerationTextBox4))]
    [KnownType(typeof(IndexItemButton4))]
    [KnownType(typeof(SuppressButton4))]
    [KnownType(typeof(DropDownList4))]
    [KnownType(typeof(ErrorTextControl4))]
    [KnownType(typeof(Grid4))]
    [KnownType(typeof(InputControl4))]
    [KnownType(typeof(ClassificationControl4))]
    [KnownType(typeof(DateControl4))]
    [KnownType(typeof(LookupControl4))]
    [KnownType(typeof(NumberTextBox4))]
    [KnownType(typeof(SetTextBox4))]
    [KnownType(typeof(TimeControl4))]
    [KnownType(typeof(Panel4))]
    [KnownType(typeof(ResponseControl4))]
    [KnownType(typeof(SpecialAnswerControl4))]
    [KnownType(typeof(StringTextBox4))]
    [KnownType(typeof(SpecialAnswerRadioButton4))]
    [KnownType(typeof(SpecialAnswerButton4))]
    [KnownType(typeof(CategoryButton4))]
    [KnownType(typeof(SpecialAnswerCheckBox4))]
    [KnownType(typeof(Line4))]
    [KnownType(typeof(Ellipse4))]
    [KnownType(typeof(Rectangle4))]
    [KnownType(typeof(ParallelTabs4))]
    [KnownType(typeof(LanguageSelector4))]
    [KnownType(typeof(ControlContainer4))]
    [KnownType(typeof(TextControl4))]
    [KnownType(typeof(Shape4))]
    [KnownType(typeof(ImageControl4))]
    public abstract class BaseControl4
        : IBaseControlExplicit,
          IBaseControl,
          IHasBackgroundDefined,
          IHasGetBackground,
          IHasEnabled,
          IHasScreenReaderText,
          IHasToolTip4,
          IHasGetToolTip
    {
        // Kind is not serialized, and each subclass returns its ControlKind4 value from code.
        public abstract ControlKind4 Kind { get; }
        
        [DataMember]
        public int RowIndex { get; set; }

        [DataMember]
        public int ColumnIndex { get; set; }

        [DataMember]
        public int RowSpan { get; set; }

        [DataMember]
        public int ColSpan { get; set; }

        [DataMember]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        [DataMember]
        public VerticalAlignment VerticalAlignment { get; set; }

        [DataMember]
        public Brush Background { get; set; }

        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public Thickness Margin { get; set; }

        [DataMember]
        public Visibility Visibility { get; set; }

        [DataMember]
        public Unit Width { get; set; }

        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        // ScreenReaderText is a plain string that is null when the payload omits it. Nothing here
        // derives it from other members.
        [DataMember]
        public string ScreenReaderText { get; set; }

        // ToolTip is stored as the concrete RichText4 type so that it has a data contract the
        // serializer can write. GetToolTip exposes it through the IRichText interface.
        [DataMember]
        public PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText4 ToolTip { get; set; }

        // Lets callers read the tool tip through IRichText without knowing which rich text type
        // this class stores. It returns the stored value unchanged, or null when none was set.
        public PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IRichText GetToolTip()
        {
            return ToolTip;
        }

        #region IHasBackgroundDefined implementation

        public IBrush GetBackground()
        {
            return Background;
        }

        // The result is false only when Background is null, and brush is always assigned.
        public bool BackgroundDefined(out IBrush brush)
        {
            brush = GetBackground();
            return (brush != null);
        }

        // Always returns true, matching the other classes, so alignment is never reported as
        // missing.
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

        public bool HeightDefined(out Unit height)
        {
            height = Height;
            return (height != null);
        }

        // True for any non-null Width and false for null.
        public bool WidthDefined(out Unit width)
        {
            width = Width;
            return (width != null);
        }

        public bool MarginDefined(out Thickness margin)
        {
            margin = Margin;
            return (margin != null);
        }

        #endregion
    }

    // BaseControl5 has the same members as BaseControl4, but its tool tip is RichText5 and it
    // implements IHasToolTip5 and IHasBackground. Its KnownType list and namespace are separate
    // from BaseControl4's.
    [DataContract(Namespace = "http://schemas.example/dataentry/2014/06")]
    [KnownType(typeof(LanguageSelector5))]
    [KnownType(typeof(ParallelTabs5))]
    [KnownType(typeof(Shape5))]
    [KnownType(typeof(Ellipse5))]
    [KnownType(typeof(Line5))]
    [KnownType(typeof(ControlContainer5))]
    [KnownType(typeof(Rectangle5))]
    [KnownType(typeof(CategoryButton5))]
    [KnownType(typeof(InputControl5))]
    [KnownType(typeof(SuppressButton5))]
    [KnownType(typeof(SetTextBox5))]    
    [KnownType(typeof(EnumerationTextBox5))]
    [KnownType(typeof(NumberSlider5))]
    [KnownType(typeof(LookupTextBox5))]
    [KnownType(typeof(IndexControl5))]
    [KnownType(typeof(BindableButton5))]
    [KnownType(typeof(LanguageButton5))]
    [KnownType(typeof(ParallelButton5))]
    [KnownType(typeof(IndexItemButton5))]
    [KnownType(typeof(TextControl5))]
    [KnownType(typeof(SpecialAnswerButton5))]
    [KnownType(typeof(SpecialAnswerRadioButton5))]
    [KnownType(typeof(Button5))]
    [KnownType(typeof(SpecialAnswerControl5))]
    [KnownType(typeof(CategoryControl5))]
    [KnownType(typeof(UriControl5))]
    [KnownType(typeof(CategoryCheckBox5))]
    [KnownType(typeof(CategoryRadioButton5))]
    [KnownType(typeof(DropDownList5))]
    [KnownType(typeof(ErrorTextControl5))]
    [KnownType(typeof(Grid5))]
    [KnownType(typeof(SpecialAnswerCheckBox5))]
    [KnownType(typeof(HyperLink5))]
    [KnownType(typeof(ActionsControl5))]
    [KnownType(typeof(ClassificationControl5))]
    [KnownType(typeof(DateControl5))]
    [KnownType(typeof(LookupControl5))]
    [KnownType(typeof(NumberTextBox5))]
    [KnownType(typeof(StringTextBox5))]
    [KnownType(typeof(TimeControl5))]
    [KnownType(typeof(Panel5))]
    [KnownType(typeof(ResponseControl5))]
    [KnownType(typeof(ImageControl5))]
    public abstract class BaseControl5 
        : IBaseControlExplicit,
          IBaseControl,
          IHasBackgroundDefined,
          IHasGetBackground,
          IHasEnabled,
          IHasScreenReaderText,
          IHasToolTip5,
          IHasGetToolTip,
          IHasBackground
    {
        // Kind is declared as ControlKind4, the same kind type BaseControl4 uses. It is not
        // serialized and comes from each subclass.
        public abstract ControlKind4 Kind { get; }

        [DataMember]
        public int RowIndex { get; set; }

        [DataMember]
        public int ColumnIndex { get; set; }

        [DataMember]
        public int RowSpan { get; set; }

        [DataMember]
        public int ColSpan { get; set; }

        [DataMember]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        [DataMember]
        public VerticalAlignment VerticalAlignment { get; set; }

        // The concrete Brush is serialized here and read back as IBrush through GetBackground.
        [DataMember]
        public Brush Background { get; set; }

        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public Thickness Margin { get; set; }

        [DataMember]
        public Visibility Visibility { get; set; }

        [DataMember]
        public Unit Width { get; set; }

        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        // ScreenReaderText is null when absent from the payload and is not checked for being
        // empty.
        [DataMember]
        public string ScreenReaderText { get; set; }

        // ToolTip is stored as RichText5, and GetToolTip returns it as IRichText.
        [DataMember]
        public PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.RichText5 ToolTip { get; set; }

        // Returns the stored tool tip as IRichText, or null when no tool tip was set.
        public PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup.IRichText GetToolTip()
        {
            return ToolTip;
        }

        #region IHasBackgroundDefined implementation

        public IBrush GetBackground()
        {
            return Background;
        }

        // Returns false only when Background is null, so the caller can apply its own background
        // instead.
        public bool BackgroundDefined(out IBrush brush)
        {
            brush = GetBackground();
            return (brush != null);
        }

        // Always returns true, so a caller always receives the stored horizontal alignment.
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

        // True for any non-null Height, and false only when Height is null.
        public bool HeightDefined(out Unit height)
        {
            height = Height;
            return (height != null);
        }

        public bool WidthDefined(out Unit width)
        {
            width = Width;
            return (width != null);
        }

        // True for any non-null Margin, and false only when Margin is null.
        public bool MarginDefined(out Thickness margin)
        {
            margin = Margin;
            return (margin != null);
        }

        #endregion
    }
}
