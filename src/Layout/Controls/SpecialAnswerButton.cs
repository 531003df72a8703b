using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Controls.Common;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
  /// <summary>
  /// A SpecialAnswerButton inherits from a SpecialAnswerControl and has a Text to display as a caption.
  /// </summary>
  public class SpecialAnswerButton : SpecialAnswerControl, IHasText, IHasFont
  {
    #region Name definitions

    internal const string FontNameName = "FontName";
    internal const string HorizontalTextAlignmentName = "HorizontalTextAlignment";
    internal const string VerticalTextAlignmentName = "VerticalTextAlignment";
    internal const string TextMarginName = "TextMargin";
    internal const string BorderWidthName = "BorderWidth";
    internal const string BorderColorName = "BorderColor";
    internal const string CornerRadiusName = "CornerRadius";
    internal const string TextName = "Text";
    internal const string TextSourceName = "TextSource";
    internal const string SpecialAnswerKeyName = "SpecialAnswerKey";
    internal const string RoleNameName = "RoleName";

    #endregion Name definitions

    /// <summary>
    /// Registers every property with its default; later accessors look them up by these names and
    /// cast, so a name missing here makes that accessor return null.
    /// </summary>
    protected override void InitProperties()
    {
      base.InitProperties();

      AddProperty(HorizontalTextAlignmentName, new Property<HorizontalAlignment>(Types.HorizontalAlignment.Center));
      AddProperty(VerticalTextAlignmentName, new Property<VerticalAlignment>(Types.VerticalAlignment.Center));
      AddProperty(TextMarginName, new Property<Thickness>());
      AddProperty(BorderWidthName, new Property<Thickness>(new Thickness(1)));
      AddProperty(BorderColorName, new Property<Color>(Colors.Black));
      AddProperty(CornerRadiusName, new Property<CornerRadius>());
      AddProperty(FontNameName, new FontNameProperty(""));
      // TextSource, SpecialAnswerKey and RoleName are neither styleable nor conditional, so the
      // caption source is fixed per control and not per style or condition.
      AddProperty(TextSourceName, new Property<SpecialAnswerTextSource>(SpecialAnswerTextSource.DefinedSubElementText){ IsStyleable = false, IsConditionalValueAllowed = false });
      AddProperty(SpecialAnswerKeyName, new Property<string>(String.Empty) { IsStyleable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.SpecialAnswerKey });
      AddProperty(TextName, new RichTextProperty());
      AddProperty(RoleNameName, new Property<string>("SpecialAnswer") { IsStyleable = false, IsEmptyAllowed = true, IsConditionalValueAllowed = false, PropertyEditor = PropertyEditor.TextRole });
      // Gives the Text property an explicit placeholder caption; the Definition setter replaces it
      // once a definition is bound, and the grid hides it because it is derived there.
      Text.SetTypedExplicit(new RichText("Special Answer Text"));
      Text.ShowInPropertyGrid = false;
    }

    /// <summary>
    /// Gets the kind of this control.
    /// </summary>
    public override ControlKind Kind
    {
      get { return ControlKind.SpecialAnswerButton; }
    }

    /// <summary>
    /// A FontName refers to a user defined Font Definition.
    /// When cleared, system defaults will be used
    /// </summary> 
    [DescriptionAttribute("A FontName refers to a user defined Font Definition. When cleared, system defaults will be used")]
    public FontNameProperty FontName
    {
      get { return GetProperty(FontNameName) as FontNameProperty; }
    }

    /// <summary>
    /// Gets or sets the FontName of this SpecialAnswerButton.
    /// </summary>
    [XmlAttribute(AttributeName = FontNameName)]
    public string FontNameProperty
    {
      get { return FontName.ToString(); }
      set { FontName.SetValue(value); }
    }

    public virtual bool ShouldSerializeFontNameProperty()
    {
      // An empty font name is left out so the control falls back to system defaults, unless a
      // conditional value is set, which must be kept even when the plain value is empty.
      return FontName.UseConditionalValue || !string.IsNullOrEmpty(FontNameProperty);
    }

    /// <summary>
    /// method to be used in {sna} expressions
    /// </summary>
    public string GetFontName()
    {
      return FontName.TypedValue;
    }

    /// <summary>
    /// The horizontal alignment used for rendering the caption text within the special answer button.
    /// </summary>
    [DescriptionAttribute("The horizontal alignment used for rendering the caption text within the special answer button")]
    public Property<HorizontalAlignment> HorizontalTextAlignment
    {
      get { return GetProperty(HorizontalTextAlignmentName) as Property<HorizontalAlignment>; }
    }

    /// <summary>
    /// Gets or sets the horizontal alignment used for rendering the caption text within this special answer button.
    /// </summary>
    [XmlAttribute(AttributeName = HorizontalTextAlignmentName)]
    public string HorizontalTextAlignmentProperty
    {
      get { return (GetProperty(HorizontalTextAlignmentName) as Property<HorizontalAlignment>).ToString(); }
      set { (GetProperty(HorizontalTextAlignmentName) as Property<HorizontalAlignment>).SetValue(value); }
    }
    public virtual bool ShouldSerializeHorizontalTextAlignmentProperty()
    {
      return !HorizontalTextAlignment.HasDefaultValue;
    }

    /// <summary>
    /// method to be used in {sna} {bfn} and {ord} expressions
    /// </summary>
    public HorizontalAlignment GetHorizontalTextAlignment()
    {
      return HorizontalTextAlignment.TypedValue;
    }

    /// <summary>
    /// The vertical alignment used for rendering the caption text within the special answer button.
    /// </summary>
    [DescriptionAttribute("The vertical alignment used for rendering the caption text within the special answer button")]
    public Property<VerticalAlignment> VerticalTextAlignment
    {
      get { return GetProperty(VerticalTextAlignmentName) as Property<VerticalAlignment>; }
    }

    /// <summary>
    /// Gets or sets the vertical alignment used for rendering the caption text within this special answer button.
    /// </summary>
    [XmlAttribute(AttributeName = VerticalTextAlignmentName)]
    public string VerticalTextAlignmentProperty
    {
      get { return (GetProperty(VerticalTextAlignmentName) as Property<VerticalAlignment>).ToString(); }
      set { (GetProperty(VerticalTextAlignmentName) as Property<VerticalAlignment>).SetValue(value); }
    }
    public virtual bool ShouldSerializeVerticalTextAlignmentProperty()
    {
      return !VerticalTextAlignment.HasDefaultValue;
    }

    /// <summary>
    /// method to be used in {sna} {bfn} and {ord} expressions
    /// </summary>
    public VerticalAlignment GetVerticalTextAlignment()
    {
      return (VerticalAlignment)VerticalTextAlignment.Value;
    }

    /// <summary>
    /// A thickness value that defines the empty space around a text in four directions.
    /// </summary>
    [SizeProperty]
    [DescriptionAttribute("A thickness value that defines the empty space around a text in four directions")]
    public Property<Thickness> TextMargin
    {
      get { return GetProperty(TextMarginName) as Property<Thickness>; }
    }

    /// <summary>
    /// Gets or sets the text margin of this special answer button.
    /// </summary>
    [XmlAttribute(AttributeName = TextMarginName)]
    public string TextMarginProperty
    {
      get { return (GetProperty(TextMarginName) as Property<Thickness>).ToString(); }
      set { (GetProperty(TextMarginName) as Property<Thickness>).SetValue(value); }
    }

    public virtual bool ShouldSerializeTextMarginProperty()
    {
      return !TextMargin.HasDefaultValue;
    }

    /// <summary>
    /// method to be used in {sna} {bfn} and {ord} expressions
    /// </summary>
    public Thickness GetTextMargin()
    {
      return TextMargin.TypedValue;
    }

    /// <summary>
    /// Tyoe and format of the frame of a geometric figure.
    /// </summary>
    [DescriptionAttribute("Specifies the thicknesses of the left, top, right, and bottom borders of the special answer button")]
    public Property<Thickness> BorderWidth
    {
      get { return GetProperty(BorderWidthName) as Property<Thickness>; }
    }

    /// <summary>
    /// Gets or sets the width of the border for this special answer button.
    /// </summary>
    [XmlAttribute(AttributeName = BorderWidthName)]
    public string BorderWidthProperty
    {
      get { return (GetProperty(BorderWidthName) as Property<Thickness>).ToString(); }
      set { (GetProperty(BorderWidthName) as Property<Thickness>).SetValue(value); }
    }

    public virtual bool ShouldSerializeBorderWidthProperty()
    {
      return !BorderWidth.HasDefaultValue;
    }

    /// <summary>
    /// method to be used in {sna} {bfn} {ord} expressions
    /// </summary>
    public Thickness GetBorderWidth()
    {
      return BorderWidth.TypedValue;
    }

    /// <summary>
    /// Type and format of the border's appearance.
    /// </summary>
    [DescriptionAttribute("The border color of the special answer button")]
    [DisallowInExpression]
    public Property<Color> BorderColor
    {
      get { return GetProperty(BorderColorName) as Property<Color>; }
    }

    /// <summary>
    /// Gets or sets the color of the border for this special answer button.
    /// </summary>
    [XmlAttribute(AttributeName = BorderColorName)]
    public string BorderColorProperty
    {
      get { return (GetProperty(BorderColorName) as Property<Color>).ToString(); }
      set { (GetProperty(BorderColorName) as Property<Color>).SetValue(value); }
    }

    public virtual bool ShouldSerializeBorderColorProperty()
    {
      return !BorderColor.HasDefaultValue;
    }

    /// <summary>
    /// method to be used in {sna} {bfn} {ord} expressions
    /// </summary>
    public Color GetBorderColor()
    {
      return BorderColor.TypedValue;
    }

    /// <summary>
    /// Defines the degree to which the corners of a geometric figure are rounded.
    /// </summary>
    [DescriptionAttribute("The degree to which the corners of the special answer button are rounded")]
    public Property<CornerRadius> CornerRadius
    {
      get { return GetProperty(CornerRadiusName) as Property<CornerRadius>; }
    }

    /// <summary>
    /// Gets or sets the rounded borders of this SpecialAnswerButton. 
    /// </summary>
    [XmlAttribute(AttributeName = CornerRadiusName)]
    public string CornerRadiusProperty
    {
      get { return (GetProperty(CornerRadiusName) as Property<CornerRadius>).ToString(); }
      set { (GetProperty(CornerRadiusName) as Property<CornerRadius>).SetValue(value); }
    }

    public virtual bool ShouldSerializeCornerRadiusProperty()
    {
      return !CornerRadius.HasDefaultValue;
    }

    /// <summary>
    /// method to be used in {sna} {bfn} {ord} expressions
    /// </summary>
    public CornerRadius GetCornerRadius()
    {
      return CornerRadius.TypedValue;
    }

    /// <summary>
    /// The subject of an Text behaviour is questioned in a data-bound special answer button.
    /// </summary>
    [DescriptionAttribute("A value that indicates what property of the bound element should be the source of the text for the button caption")]
    [SizeProperty]
    public Property<SpecialAnswerTextSource> TextSource 
    {
      get { return GetProperty(TextSourceName) as Property<SpecialAnswerTextSource>; }
    }

    /// <summary>
    /// Gets or sets where the text of the button should come from
    /// </summary>
    [XmlAttribute(AttributeName = TextSourceName)]
    public SpecialAnswerTextSource TextSourceProperty
    {
      get { return TextSource.TypedValue; }
      set { TextSource.SetTypedExplicit(value);}
    }
    public virtual bool ShouldSerializeTextSourceProperty()
    {
      // Only written when it differs from the DefinedSubElementText default, so a missing
      // attribute reads back as that default.
      return TextSource.TypedValue != SpecialAnswerTextSource.DefinedSubElementText;
    }

    /// <summary>
    /// The text role that is used to get the text for this category button
    /// </summary>
    [DescriptionAttribute("The text role that is used to get the text for this category button")]
    public Property<string> RoleName
    {
      get { return GetProperty(RoleNameName) as Property<string>; }
    }

    /// <summary>
    /// Gets or sets the text role name that is used to get the text for the category button
    /// </summary>
    [XmlAttribute(AttributeName = RoleNameName)]
    public string RoleNameProperty
    {
      get { return RoleName.TypedValue; }
      set { RoleName.SetTypedExplicit(value); }
    }
    public virtual bool ShouldSerializeRoleNameProperty()
    {
      // Written when the role comes from a style or condition, or when it differs from
      // "SpecialAnswer" ignoring case; an explicit "SpecialAnswER" is treated as the default and
      // left out.
      return !RoleName.UseExplicit || !"SpecialAnswer".Equals(RoleNameProperty, StringComparison.OrdinalIgnoreCase);
    }
    /// <summary>
    /// method to be used in {sna} and {ord} expressions
    /// </summary>
    public string GetRoleName()
    {
      return RoleName.TypedValue;
    }

    public bool IsRoleNameReadOnly()
    {
      // The role name only matters for the RoleText and DefinedRoleText sources; for every other
      // source it is shown read-only.
      return (TextSource.TypedValue != SpecialAnswerTextSource.RoleText) && (TextSource.TypedValue != SpecialAnswerTextSource.DefinedRoleText);
    }

    /// <summary>
    /// The SpecialAnswerKey refers to a text identifier of a user defined translatable text
    /// </summary> 
    [DescriptionAttribute("The SpecialAnswerKey refers to a text identifier of a user defined translatable text")]
    [SizeProperty]
    public Property<string> SpecialAnswerKey
    {
      get { return GetProperty(SpecialAnswerKeyName) as Property<string>; }
    }

    /// <summary>
    /// Gets or sets the translation key of the clickable text of this special answer button
    /// </summary>
    [XmlAttribute(AttributeName = SpecialAnswerKeyName)]
    public string SpecialAnswerKeyProperty
    {
      get { return SpecialAnswerKey.TypedValue; }
      set { SpecialAnswerKey.SetTypedExplicit(value); }
    }

    /// <summary>
    /// Gets a value indicating whether the special answer key should be serialized.
    /// </summary>
    public virtual bool ShouldSerializeSpecialAnswerKeyProperty()
    {
      // The key only takes effect for UserDefinedText, so it is left out for other sources or when
      // empty, even if a stale value remains.
      return TextSource.TypedValue == SpecialAnswerTextSource.UserDefinedText && !String.IsNullOrEmpty(GetSpecialAnswerKey());
    }

    /// <summary>
    /// method to be used in {sna} and {ort} expressions
    /// </summary>
    public string GetSpecialAnswerKey()
    {
      return (GetProperty(SpecialAnswerKeyName) as Property<string>).TypedValue;
    }

    public virtual bool IsSpecialAnswerKeyReadOnly()
    {
      // The key is editable only when the caption is built from it.
      return TextSource.TypedValue != SpecialAnswerTextSource.UserDefinedText;
    }


    /// <summary>
    /// The Text of the special answer button.
    /// </summary>
    public RichTextProperty Text
    {
      get { return GetProperty(TextName) as RichTextProperty; }
    }

    /// <summary>
    /// Gets and sets the Text value of this SpecialAnswerButton as String
    /// </summary>
    [XmlAttribute(AttributeName = TextName)]
    public string TextProperty
    {
      get { return Text.ToString(); }
      set { Text.SetValue(value); }
    }
    
    /// <summary>
    /// Text goes to the attribute only as unparsed text or an expression; parsed text goes to the
    /// RichText element and conditional text to ConditionalText, so each form is written just once.
    /// </summary>
    public virtual bool ShouldSerializeTextProperty()
    {
      return Text.HasOnlyUnparsedText || Text.UseExpression;
    }

    /// <summary>
    /// method to be used in {sna} expressions
    /// </summary>
    public RichText GetText()
    {
      return Text.TypedValue;
    }

    /// <summary>
    /// Gets or sets the text of this SpecialAnswerButton.
    /// </summary>
    [XmlElement(ElementName = TextName)]
    public RichText RichTextProperty
    {
      get { return Text.TypedValue; }
      set { Text.TypedValue = value; }
    }
    public virtual bool ShouldSerializeRichTextProperty()
    {
      return !Text.UseConditionalValue && !Text.UseExpression && Text.HasParsedText;
    }

    /// <summary>
    /// Gets or sets the conditional text of this SpecialAnswerButton.
    /// </summary>
    [XmlElement(ElementName = "ConditionalText")]
    public ConditionalRichText ConditionalTextProperty
    {
      get
      {
        // Returns null when no conditional value is in use, so the serializer writes no
        // ConditionalText element.
        return (Text.UseConditionalValue) ? XmlRichText.Create(Text.PropertyValue) as ConditionalRichText : null;
      }
      set
      {
        Text.SetXmlRichText(value);
      }
    }
    public virtual bool ShouldSerializeConditionalTextProperty()
    {
      return Text.UseConditionalValue && Text.HasParsedTextOrExpressionText;
    }    

    /// <summary>
    /// DataKind is never written for this control.
    /// </summary>
    public bool ShouldSerializeDataKind()
    {
      return false;
    }

    /// <summary>
    /// Any data object of a different kind, or none, makes the button implicitly visible instead of
    /// keeping an explicit visibility.
    /// </summary>
    public override IDataObject DataObject 
    { 
      set
      {
        base.DataObject = value;
        if (value == null || value.Kind != DataKind)
        {
          Visibility.SetTypedExplicit(Types.Visibility.Implicit);
        }
      } 
    }

    /// <summary>
    /// The caption is rebuilt every time a supported definition is set, from the source selected by
    /// TextSource; the base setter runs first so the definition is stored even when the kind is
    /// unsupported.
    /// </summary>
    public override ObjectDefinition Definition 
    { 
      set 
      {
        base.Definition = value;
        if (value != null && Supports(value.Kind))
        {
          // Supports is taken to guarantee a SpecialAnswerDefinition here; any other supported
          // type would leave definition null and fail in the switch.
          SpecialAnswerDefinition definition = value as SpecialAnswerDefinition;
          switch (TextSource.TypedValue)
          {
            case SpecialAnswerTextSource.DefinedSubElementText:
              SetDefinedText(definition.Text);
              break;
            case SpecialAnswerTextSource.UserDefinedText:
              TextDefinition textDef = new TextDefinition();
              // Builds a single constant element holding a text tag for the key, so SetDefinedText
              // copies it in; with key "DK" the caption becomes "<text key=DK />".
              textDef.Elements.Add(new ConstantTextDefinition { Text = String.Format("<text key={0} />", SpecialAnswerKey.TypedValue) });
              SetDefinedText(textDef);
              break;
            case SpecialAnswerTextSource.Name:
              Text.TypedValue.Text = definition.Name;
              break;
            case SpecialAnswerTextSource.Null: 
              Text.TypedValue.Text = null;
              break;
            // Handles RoleText and DefinedRoleText: a matching role text wins; otherwise
            // DefinedRoleText falls back to the answer name and RoleText leaves no caption.
            default :
              int index = definition.RoleTexts.IndexOf(RoleName.TypedValue);
              if (index >= 0)
              {
                SetDefinedText(definition.RoleTexts[index]);
              }
              else
              {
                if (TextSource.TypedValue == SpecialAnswerTextSource.DefinedRoleText)
                {
                  Text.TypedValue.Text = definition.Name;
                }
                else
                {
                  Text.TypedValue.Text = null;
                }
              }
              break;
          }
        }
      } 
    }
    /// <summary>
    /// Copies text only from a definition made of exactly one constant element; anything else,
    /// including null or several elements, leaves the caption empty.
    /// </summary>
    internal void SetDefinedText(BaseTextDefinition textDefinition)
    {
      Text.TypedValue.Text = String.Empty;
      if (textDefinition != null && textDefinition.Elements.Count == 1)
      {
        // check for constant text element
        if (textDefinition.Elements[0] is ConstantTextDefinition)
        {
          Text.TypedValue.Text = (textDefinition.Elements[0] as ConstantTextDefinition).Text;
        }
      }
    }

    public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
    {
      return new StyleableFontDefinition(false);
    }

    /// <summary>
    /// The base applies the control's styleable properties; each rich text property then gets the
    /// style separately so its own font and markup settings follow it.
    /// </summary>
    public override void ApplyStyle(Style style)
    {
      // Set the remaining styleable properties of this control
      base.ApplyStyle(style);

      foreach (Property property in Properties)
      {
        if (property is RichTextProperty)
        {
          (property as RichTextProperty).ApplyStyle(style);
        }
      }
    }

    /// <summary>
    /// Gets the horizontal alignment to be used for drawing the text of the given rich text property.
    /// </summary>
    public override HorizontalAlignment GetPropertyHorizontalTextAlignment(RichTextProperty richTextProperty)
    {
      // Only the caption uses the button's own HorizontalTextAlignment; any other rich text
      // property keeps the base rule.
      if (richTextProperty.Name.Equals(TextName))
      {
        return HorizontalTextAlignment.TypedValue;
      }
      return base.GetPropertyHorizontalTextAlignment(richTextProperty);
    }

    public override string GetTextPropertyName(string propertyName)
    {
      if (propertyName.Equals(FontNameName, StringComparison.OrdinalIgnoreCase))
      {
        return TextName;  // Always apply font to Text, not to the control
      }
      return base.GetTextPropertyName(propertyName);
    }

    /// <summary>
    /// The caption's font comes from FontName, which GetTextPropertyName routes to Text; the name
    /// comparison ignores case.
    /// </summary>
    public override string GetCustomFontName(string propertyName, bool allowExpressions, out bool isDefinedByExpression)
    {
      if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase))
      {
        return GetFontName(FontName, allowExpressions, out isDefinedByExpression);
      }
      return base.GetCustomFontName(propertyName, allowExpressions, out isDefinedByExpression);
    }

    public override PropertyValue GetCustomFontPropertyValue(string propertyName)
    {
      if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase))
      {
        return FontName.PropertyValue;
      }
      return base.GetCustomFontPropertyValue(propertyName);
    }
  }
}
