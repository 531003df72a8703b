/*
 * Defines an abstract text-bearing control that registers its font, alignment, text-source,
 * screen-reader, tool-tip and tab-index settings as named properties, then exposes each through a
 * typed accessor plus a string or enum wrapper for XML attributes. ShouldSerialize methods keep
 * values that equal their defaults out of the XML. Three item lists hold the display rich text,
 * the screen-reader strings and the tool-tip rich text. Parse, ResetIsParsed and Simplify first
 * call the base class and then walk the display and tool-tip lists. The font-variant overrides
 * route the FontName and CombinedFontName requests to the Text property and pick fonts from role
 * names or from FontName.
 */
using System;
using System.Collections.Generic;

using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
  public abstract class ItemsParseControl : BaseControl, IBindToDataObject, IBindToObjectDefinition, IHasFont, IHasTabIndex
  {
    internal const string FontNameName = "FontName";
    internal const string CombinedFontNameName = "CombinedFontName";
    internal const string HorizontalTextAlignmentName = "HorizontalTextAlignment";
    internal const string RoleNameName = "RoleName";
    internal const string ScreenReaderTextSourceName = "ScreenReaderTextSource";
    internal const string ScreenReaderRoleNameName = "ScreenReaderRoleName";
    internal const string ToolTipTextSourceName = "ToolTipTextSource";
    internal const string ToolTipRoleNameName = "ToolTipRoleName";
    internal const string TextName = "Text";

    /// <summary>
    /// The three lists are created once in the constructor and only handed out through get-only
    /// properties, so XML deserialization and callers fill these same instances.
    /// </summary>
    private List<RichTextItem> _richTextItems;
    private List<StringItem> _screenReaderTextItems;
    private List<RichTextItem> _toolTipItems;

    protected abstract NameTextSource DefaultTextSource { get; }

    public ItemsParseControl()
      : base()
    {
      _richTextItems = new List<RichTextItem>();
      _screenReaderTextItems = new List<StringItem>();
      _toolTipItems = new List<RichTextItem>();
    }

    /// <summary>
    /// Decides whether a text source takes a role name: Name, StaticTextResourceKey,
    /// StaticTextResource and CodeOfValue give true, and every other value, such as EmptyString or
    /// StaticText, gives false.
    /// </summary>
    protected bool IsBindable(TextRoleTextSource textRoleTextSource)
    {
      switch (textRoleTextSource)
      {
        case TextRoleTextSource.Name:
        case TextRoleTextSource.StaticTextResourceKey:
        case TextRoleTextSource.StaticTextResource:
          return true;
        default: return textRoleTextSource == TextRoleTextSource.CodeOfValue;
      }
    }

    /// <summary>
    /// Each name passed to AddProperty is the key that the accessors below pass to GetProperty;
    /// renaming one here without the matching accessor makes that accessor's cast yield null.
    /// </summary>
    protected override void InitProperties()
    {
      base.InitProperties();
      AddProperty(HorizontalTextAlignmentName, new Property<HorizontalAlignment>(Types.HorizontalAlignment.Default));
      AddProperty(FontNameName, new FontNameProperty(string.Empty));
      // The role name defaults to "Description" and may be empty; the text-item editor and
      // IsEmptyAllowed let the role be cleared rather than rejected.
      AddProperty(RoleNameName, new Property<string>("Description") { IsStyleable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.TextItem });

      AddProperty(SelectedNameName, new Property<DisplayName>(DisplayName.LocalName) { IsStyleable = false });

      // The default comes from the abstract DefaultTextSource, so each subclass chooses its own
      // starting text source, and ShouldSerializeTextSourceProperty compares against that same
      // value.
      AddProperty(TextSourceName, new Property<NameTextSource>(DefaultTextSource) { IsStyleable = false, IsConditionalValueAllowed = false });

      // Screen-reader and tool-tip sources start at EmptyString, which makes their role names
      // read-only through IsBindable until a bindable source is chosen.
      AddProperty(ScreenReaderTextSourceName, new Property<TextRoleTextSource>(TextRoleTextSource.EmptyString) { IsStyleable = false, IsConditionalValueAllowed = false });
      AddProperty(ScreenReaderRoleNameName, new Property<string>(string.Empty) { IsStyleable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.TextItem });

      AddProperty(ToolTipTextSourceName, new Property<TextRoleTextSource>(TextRoleTextSource.EmptyString) { IsStyleable = false, IsConditionalValueAllowed = false });
      AddProperty(ToolTipRoleNameName, new Property<string>(string.Empty) { IsStyleable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.TextItem });

      AddProperty("TabIndex", new Property<int>(0) { IsStyleable = false, IsConditionalValueAllowed = false });
    }

    #region INTERFACE
    [System.ComponentModel.Description("The value indicates which text role of the control should be used to determine the text to display")]
    public Property<string> RoleName { get { return GetProperty(RoleNameName) as Property<string>; } }
    [System.Xml.Serialization.XmlAttribute(AttributeName = RoleNameName)]
    public string RoleNameProperty { get { return RoleName.TypedValue; } set { RoleName.SetTypedExplicit(value); } }
    /// <summary>
    /// The attribute is left out only when RoleName is set explicitly and equals "Description" in
    /// any casing; in every other case it is written.
    /// </summary>
    public virtual bool ShouldSerializeRoleNameProperty() { return (!RoleName.UseExplicit || !StringComparer.OrdinalIgnoreCase.Equals(RoleNameProperty, "Description")); }
    public string GetRoleName() { return (GetProperty(RoleNameName) as Property<string>).TypedValue; }

    [System.ComponentModel.Description("This value determines whether the local name or, to eliminate ambiguity, the fully qualified name of the bound element should be displayed")]
    public Property<DisplayName> SelectedName { get { return GetProperty(SelectedNameName) as Property<DisplayName>; } }
    [System.Xml.Serialization.XmlAttribute(SelectedNameName)]
    public DisplayName SelectedNameProperty { get { return SelectedName.TypedValue; } set { SelectedName.SetTypedExplicit(value); } }
    /// <summary>
    /// The attribute is written only when a name other than LocalName is selected.
    /// </summary>
    public bool ShouldSerializeSelectedNameProperty() { return (SelectedNameProperty != DisplayName.LocalName); }

    [System.ComponentModel.Description("A value that indicates what property of the bound element should be the source of the text to display")]
    public Property<NameTextSource> TextSource { get { return GetProperty(TextSourceName) as Property<NameTextSource>; } }
    [System.Xml.Serialization.XmlAttribute(TextSourceName)]
    public NameTextSource TextSourceProperty { get { return TextSource.TypedValue; } set { TextSource.SetTypedExplicit(value); } }
    public virtual bool ShouldSerializeTextSourceProperty() { return TextSource.TypedValue != DefaultTextSource; }

    [System.ComponentModel.Description("A FontName refers to a user defined Font Definition. When cleared, system defaults will be used")]
    public FontNameProperty FontName { get { return GetProperty(FontNameName) as FontNameProperty; } }
    [System.Xml.Serialization.XmlAttribute(AttributeName = FontNameName)]
    public string FontNameProperty { get { return FontName.ToString(); } set { FontName.SetValue(value); } }
    /// <summary>
    /// The font name is written when it carries a conditional value or a non-empty name; an empty
    /// name means system defaults.
    /// </summary>
    public virtual bool ShouldSerializeFontNameProperty() { return FontName.UseConditionalValue || !string.IsNullOrEmpty(FontNameProperty); }
    public string GetFontName() { return FontName.TypedValue; }

    [System.ComponentModel.Description("The horizontal alignment used for rendering the text within the control")]
    public Property<HorizontalAlignment> HorizontalTextAlignment { get { return GetProperty(HorizontalTextAlignmentName) as Property<HorizontalAlignment>; } }
    [System.Xml.Serialization.XmlAttribute(AttributeName = HorizontalTextAlignmentName)]
    public string HorizontalTextAlignmentProperty { get { return HorizontalTextAlignment.ToString(); } set { HorizontalTextAlignment.SetValue(value); } }
    public virtual bool ShouldSerializeHorizontalTextAlignmentProperty() { return !HorizontalTextAlignment.HasDefaultValue; }
    public HorizontalAlignment GetHorizontalTextAlignment() { return HorizontalTextAlignment.TypedValue; }

    [SizeProperty]
    [System.ComponentModel.Description("With the ScreenReaderTextSource property you can set whether there should be a screen reader text and if so which bound element should be its source")]
    public Property<TextRoleTextSource> ScreenReaderTextSource { get { return GetProperty(ScreenReaderTextSourceName) as Property<TextRoleTextSource>; } }
    [System.Xml.Serialization.XmlAttribute(ScreenReaderTextSourceName)]
    public TextRoleTextSource ScreenReaderTextSourceProperty { get { return ScreenReaderTextSource.TypedValue; } set { ScreenReaderTextSource.SetTypedExplicit(value); } }
    /// <summary>
    /// EmptyString is the default registered in InitProperties, so only other sources reach the
    /// XML.
    /// </summary>
    public virtual bool ShouldSerializeScreenReaderTextSourceProperty() { return ScreenReaderTextSource.TypedValue != TextRoleTextSource.EmptyString; }

    public Property<string> ScreenReaderRoleName { get { return GetProperty(ScreenReaderRoleNameName) as Property<string>; } }
    [System.Xml.Serialization.XmlAttribute(AttributeName = ScreenReaderRoleNameName)]
    public string ScreenReaderRoleNameProperty { get { return ScreenReaderRoleName.TypedValue; } set { ScreenReaderRoleName.SetTypedExplicit(value); } }
    public virtual bool ShouldSerializeScreenReaderRoleNameProperty() { return !string.IsNullOrEmpty(GetScreenReaderRoleName()); }
    public string GetScreenReaderRoleName() { return (GetProperty(ScreenReaderRoleNameName) as Property<string>).TypedValue; }
    /// <summary>
    /// The screen-reader role name can be edited only while the source is bindable; for example
    /// StaticText makes it read-only.
    /// </summary>
    public virtual bool IsScreenReaderRoleNameReadOnly() { return !IsBindable(ScreenReaderTextSource.TypedValue); }

    /// <summary>
    /// Literal screen-reader text is editable only for the StaticText and StaticTextResource
    /// sources; the key counterpart below is editable only for the two key sources.
    /// </summary>
    public override bool IsScreenReaderTextReadOnly() { return ScreenReaderTextSource.TypedValue != TextRoleTextSource.StaticText && ScreenReaderTextSource.TypedValue != TextRoleTextSource.StaticTextResource; }
    public override bool IsScreenReaderTextKeyReadOnly() { return ScreenReaderTextSource.TypedValue != TextRoleTextSource.StaticTextKey && ScreenReaderTextSource.TypedValue != TextRoleTextSource.StaticTextResourceKey; }

    [SizeProperty]
    [System.ComponentModel.Description("With the ToolTipTextSource property you can set whether there should be a tool tip and if so which bound element should be its source")]
    public Property<TextRoleTextSource> ToolTipTextSource { get { return GetProperty(ToolTipTextSourceName) as Property<TextRoleTextSource>; } }
    [System.Xml.Serialization.XmlAttribute(ToolTipTextSourceName)]
    public TextRoleTextSource ToolTipTextSourceProperty { get { return ToolTipTextSource.TypedValue; } set { ToolTipTextSource.SetTypedExplicit(value); } }
    public virtual bool ShouldSerializeToolTipTextSourceProperty() { return ToolTipTextSource.TypedValue != TextRoleTextSource.EmptyString; }

    public Property<string> ToolTipRoleName { get { return GetProperty(ToolTipRoleNameName) as Property<string>; } }
    [System.Xml.Serialization.XmlAttribute(AttributeName = ToolTipRoleNameName)]
    public string ToolTipRoleNameProperty { get { return ToolTipRoleName.TypedValue; } set { ToolTipRoleName.SetTypedExplicit(value); } }
    public virtual bool ShouldSerializeToolTipRoleNameProperty() { return !string.IsNullOrEmpty(GetToolTipRoleName()); }
    public string GetToolTipRoleName() { return (GetProperty(ToolTipRoleNameName) as Property<string>).TypedValue; }
    /// <summary>
    /// The tool-tip role name is read-only unless IsBindable accepts the current tool-tip source;
    /// GetRoleTextFontName relies on this to decide whether the tool-tip role supplies a font.
    /// </summary>
    public virtual bool IsToolTipRoleNameReadOnly() { return !IsBindable(ToolTipTextSource.TypedValue); }

    /// <summary>
    /// Tool-tip text is editable only for the StaticText and StaticTextResource sources; the key is
    /// editable only for StaticTextKey and StaticTextResourceKey.
    /// </summary>
    public override bool IsToolTipTextReadOnly() { return ToolTipTextSource.TypedValue != TextRoleTextSource.StaticText && ToolTipTextSource.TypedValue != TextRoleTextSource.StaticTextResource; }
    public override bool IsToolTipKeyReadOnly() { return ToolTipTextSource.TypedValue != TextRoleTextSource.StaticTextKey && ToolTipTextSource.TypedValue != TextRoleTextSource.StaticTextResourceKey; }

    public Property<int> TabIndex { get { return GetProperty("TabIndex") as Property<int>; } }
    [System.Xml.Serialization.XmlAttribute(AttributeName = "TabIndex")]
    public string TabIndexProperty { get { return TabIndex.ToString(); } set { TabIndex.SetValue(value); } }
    /// <summary>
    /// TabIndex is registered with a default of 0, so it is written only after a different value
    /// has been set.
    /// </summary>
    public virtual bool ShouldSerializeTabIndexProperty() { return !TabIndex.HasDefaultValue; }

    /// <summary>
    /// Only a non-negative TabIndex is renumbered from the running counter. With the counter at 5,
    /// a TabIndex of 0 becomes 5 and the counter moves to 6; a TabIndex of -1 stays as it is and
    /// the counter stays at 5.
    /// </summary>
    internal override void SetTabIndex(ref int tabIndex) { if (TabIndex.TypedValue >= 0) { TabIndex.SetTypedExplicit(tabIndex); ++tabIndex; } }
    /// <summary>
    /// A positive value from the base class wins; when the base gives 0 or less, the control's own
    /// TabIndex is returned.
    /// </summary>
    internal override int GetTabIndex() { int tabIndex = base.GetTabIndex(); return tabIndex <= 0 ? TabIndex.TypedValue : tabIndex; }

    #region FONT VARIANT
    /// <summary>
    /// FontName and CombinedFontName, matched case-insensitively, both map to the Text property, so
    /// their font lookups resolve the same way as Text; other names go to the base class.
    /// </summary>
    public override string GetTextPropertyName(string propertyName)
  {
    if (propertyName.Equals(FontNameName, StringComparison.OrdinalIgnoreCase))
      return TextName;
    else if (propertyName.Equals(CombinedFontNameName, StringComparison.OrdinalIgnoreCase))
      return TextName;
    else
      return base.GetTextPropertyName(propertyName);
  }
    /// <summary>
    /// For Text, the role font comes from RoleName only when the text source is ElementRoleText.
    /// For the tool tip, it comes from ToolTipRoleName only when that role name is editable.
    /// Otherwise null is returned. Expressions are never allowed here, and the expression flag is
    /// discarded.
    /// </summary>
    public override string GetRoleTextFontName(string propertyName)
    {
      if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase))
      {
        return TextSource.TypedValue == NameTextSource.ElementRoleText ? GetFontName(RoleName, false, out bool _) : null;
      }
      else if (propertyName.Equals(ToolTipTextName, StringComparison.OrdinalIgnoreCase))
      {
        return IsToolTipRoleNameReadOnly() ? null : GetFontName(ToolTipRoleName, false, out bool _);
      }
      return base.GetRoleTextFontName(propertyName);
    }
    /// <summary>
    /// Only Text is answered from the FontName property, with the caller's expression flag passed
    /// through; every other property name falls back to the base class.
    /// </summary>
    public override string GetCustomFontName(string propertyName, bool allowExpressions, out bool isDefinedByExpression)
    {
      if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase))
        return GetFontName(FontName, allowExpressions, out isDefinedByExpression);
      else
        return base.GetCustomFontName(propertyName, allowExpressions, out isDefinedByExpression);
    }
    public override PropertyValue GetCustomFontPropertyValue(string propertyName)
    {
      if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase))
        return FontName.PropertyValue;
      else
        return base.GetCustomFontPropertyValue(propertyName);
    }
    /// <summary>
    /// The getter always returns null and the setter ignores its value, so a FontDefinition element
    /// read from XML does not change the control.
    /// </summary>
    [System.Xml.Serialization.XmlElement]
    [System.Obsolete]
    public StyleableFontDefinition FontDefinition { get { return null; } set { } }
    #endregion

    #endregion

    #region MARKUP
    /// <summary>
    /// The base class parses first. Then every display item that is not yet parsed is parsed with
    /// the control's horizontal alignment, while tool-tip items always use the default alignment.
    /// Null entries are skipped only in the tool-tip list; a null display item throws.
    /// </summary>
    public override void Parse(Parser parser, bool allowExpressionFonts, bool parseCombinedFonts = false)
    {
      base.Parse(parser, allowExpressionFonts, parseCombinedFonts);

      foreach (RichTextItem richTextItem in RichTextItems)
      {
        if (!richTextItem.RichText.IsParsed)
          richTextItem.RichText.Parse(parser, null, HorizontalTextAlignment.TypedValue);
      }

      foreach (RichTextItem richTextItem in ToolTipItems)
      {
        if (null != richTextItem)
          if (!richTextItem.RichText.IsParsed)
            richTextItem.RichText.Parse(parser, null, Types.HorizontalAlignment.Default);
      }
    }

    /// <summary>
    /// Clears the parsed flag on every display and tool-tip item, so the next Parse call parses
    /// them all again.
    /// </summary>
    public override void ResetIsParsed()
    {
      base.ResetIsParsed();

      foreach (RichTextItem richTextItem in RichTextItems)
        richTextItem.RichText.ResetIsParsed();

      foreach (RichTextItem richTextItem in ToolTipItems)
      {
        if (null != richTextItem)
          richTextItem.RichText.ResetIsParsed();
      }
    }

    /// <summary>
    /// Simplifies the base content and then each item's rich text; null tool-tip entries are
    /// skipped, as in Parse.
    /// </summary>
    public override void Simplify()
    {
      base.Simplify();

      foreach (RichTextItem richTextItem in RichTextItems)
        richTextItem.RichText.Simplify();

      foreach (RichTextItem richTextItem in ToolTipItems)
      {
        if (null != richTextItem)
          richTextItem.RichText.Simplify();
      }
    }

    [System.Xml.Serialization.XmlArrayItem(typeof(RichTextItem))]
    public List<RichTextItem> RichTextItems { get { return _richTextItems; } }
    /// <summary>
    /// Each list element is written only when it holds at least one item, so an empty list leaves
    /// no element in the XML.
    /// </summary>
    public bool ShouldSerializeRichTextItems() { return RichTextItems.Count > 0; }

    [System.Xml.Serialization.XmlArrayItem(typeof(StringItem))]
    public List<StringItem> ScreenReaderTextItems { get { return _screenReaderTextItems; } }
    public bool ShouldSerializeScreenReaderTextItems() { return ScreenReaderTextItems.Count > 0; }

    [System.Xml.Serialization.XmlArrayItem(typeof(RichTextItem))]
    public List<RichTextItem> ToolTipItems { get { return _toolTipItems; } }
    public bool ShouldSerializeToolTipItems() { return ToolTipItems.Count > 0; }
    #endregion

    #region interface
    /// <summary>
    /// The property keys that InitProperties registers for SelectedName and TextSource.
    /// </summary>
    public const string SelectedNameName = "SelectedName";
    public const string TextSourceName = "TextSource";

    public abstract DataKind DataKind { get; }
    public abstract IDataObject DataObject { set; }

    public abstract ObjectDefinition Definition { set; }
    public abstract bool Supports(ObjectDefinitionKind kind);
    #endregion

  }
}
