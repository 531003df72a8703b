/*
 * Base for controls that show rich text. It adds Text, horizontal and vertical text alignment, and
 * FontName properties, and maps each to XML. Text can be written as a Text attribute, a Text
 * element or a ConditionalText element, and the ShouldSerialize methods choose which one from the
 * property's state. The font and alignment overrides answer for the Text property from this
 * control's own FontName and alignment, and defer to the base for any other name. Resource checks,
 * counts, reference listing, renames and deletions run the base version first, then scan or
 * rewrite the Text markup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.TextMarkup;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// This class represents an abstract control with text. Implements the IHasText and IHasFont interfaces.
	/// Should not be instantiated directly
	/// </summary>
	public abstract class TextControl : BaseControl, IHasText, IHasFont
	{
		// Properties
    public const string FontNameName = "FontName";
    public const string HorizontalTextAlignmentName = "HorizontalTextAlignment";
    public const string VerticalTextAlignmentName = "VerticalTextAlignment";
    public const string TextName = "Text";

		public TextControl() : base()
		{
		}

		#region BaseControl
		/// <summary>
		/// The base properties are registered first. Text is a RichTextProperty, both alignments
		/// start as NotSet, and FontName starts empty, which means the default font is used.
		/// </summary>
		protected override void InitProperties()
		{
			base.InitProperties();
			AddProperty(TextName, new RichTextProperty());
			AddProperty(HorizontalTextAlignmentName, new Property<HorizontalAlignment>(Types.HorizontalAlignment.NotSet));
			AddProperty(VerticalTextAlignmentName, new Property<VerticalAlignment>(Types.VerticalAlignment.NotSet));
      AddProperty(FontNameName, new FontNameProperty(String.Empty));
		}

    [DisallowInExpression]
    [Description("The value can either be a text constant or a reference to a defined text (<text key=identifier>)")]
    public RichTextProperty Text
    {
      get { return GetProperty(TextName, true) as RichTextProperty; }
    }

    [XmlAttribute(AttributeName = "Text")]
    public string TextProperty
    {
      get { return Text.ToString(); }
      set { Text.SetValue(value); }
    }

      /// <summary>
      /// The attribute form is written only when Text holds nothing but unparsed text or uses an
      /// expression.
      /// </summary>
      public virtual bool ShouldSerializeTextProperty()
    {
      return Text.HasOnlyUnparsedText || Text.UseExpression;
    }

    public RichText GetText()
    {
      return Text.TypedValue;
    }

    [XmlElement(ElementName = "Text")]
    public RichText RichTextProperty
    {
      get { return Text.TypedValue; }
      set { Text.TypedValue = value; }
    }

    /// <summary>
    /// The element form is written for parsed text that is neither conditional nor an expression.
    /// </summary>
    public virtual bool ShouldSerializeRichTextProperty()
    {
      return !(Text.UseConditionalValue || Text.UseExpression) && Text.HasParsedText;
    }

    [XmlElement(ElementName = "ConditionalText")]
    public ConditionalRichText ConditionalTextProperty
    {
      get
      {
        // Outside conditional mode this returns null. Inside it, the as-cast also gives null if
        // XmlRichText.Create builds something other than a ConditionalRichText.
        if (Text.UseConditionalValue)
          return XmlRichText.Create(Text.PropertyValue) as ConditionalRichText;
        return null;
      }
      set
      {
        Text.SetXmlRichText(value);
      }
    }

    /// <summary>
    /// The ConditionalText element is written only for a conditional value that has parsed or
    /// expression text.
    /// </summary>
    public virtual bool ShouldSerializeConditionalTextProperty()
    {
      return Text.UseConditionalValue && Text.HasParsedTextOrExpressionText;
    }

    /// <summary>
    /// This string serves as a named reference to Font Definitions in Layout Sets. 
    /// When this property is not specified, the default font will be used. 
    /// When specified but an actual font definition does not exist, 
    /// then too the default font will be used.
    /// </summary>
    [Description("A FontName refers to a user defined Font Definition. When cleared, system defaults will be used")]
    public FontNameProperty FontName
    {
      get { return GetProperty(FontNameName, true) as FontNameProperty; }
    }

    [XmlAttribute(AttributeName = "FontName")]
    public string FontNameProperty
    {
      get { return FontName.ToString(); }
      set { FontName.SetValue(value); }
    }

    /// <summary>
    /// The attribute is written when FontName is conditional or has a non-empty value. An empty,
    /// non-conditional FontName is omitted, and the default font applies.
    /// </summary>
    public virtual bool ShouldSerializeFontNameProperty()
    {
      return FontName.UseConditionalValue || !string.IsNullOrEmpty(FontNameProperty);
    }

    public string GetFontName()
    {
      return FontName.TypedValue;
    }

    [Description("The horizontal alignment used for rendering the text within the control")]
    public Property<HorizontalAlignment> HorizontalTextAlignment
    {
      get { return GetProperty(HorizontalTextAlignmentName, true) as Property<HorizontalAlignment>; }
    }

    [XmlAttribute(AttributeName = "HorizontalTextAlignment")]
    public string HorizontalTextAlignmentProperty
    {
      get { return HorizontalTextAlignment.ToString(); }
      set { HorizontalTextAlignment.SetValue(value); }
    }

    /// <summary>
    /// Each alignment attribute is omitted while its property still reports its default value. The
    /// vertical check below works the same way.
    /// </summary>
    public virtual bool ShouldSerializeHorizontalTextAlignmentProperty()
    {
      return !HorizontalTextAlignment.HasDefaultValue;
    }

    public HorizontalAlignment GetHorizontalTextAlignment()
    {
      return HorizontalTextAlignment.TypedValue;
    }

    [Description("The vertical alignment used for rendering the text within the control")]
    public Property<VerticalAlignment> VerticalTextAlignment
    {
      get { return GetProperty(VerticalTextAlignmentName, true) as Property<VerticalAlignment>; }
    }

    [XmlAttribute(AttributeName = "VerticalTextAlignment")]
    public string VerticalTextAlignmentProperty
    {
      get { return VerticalTextAlignment.ToString(); }
      set { VerticalTextAlignment.SetValue(value); }
    }

    public virtual bool ShouldSerializeVerticalTextAlignmentProperty()
    {
      return !VerticalTextAlignment.HasDefaultValue;
    }

    public VerticalAlignment GetVerticalTextAlignment()
    {
      return VerticalTextAlignment.TypedValue;
    }

    public override HorizontalAlignment GetPropertyHorizontalTextAlignment(RichTextProperty richTextProperty)
    {
      // The name is compared with the case-sensitive Equals, unlike the case-insensitive
      // comparisons in the font overrides below.
      if (richTextProperty.Name.Equals(TextName))
        return HorizontalTextAlignment.TypedValue;
      return base.GetPropertyHorizontalTextAlignment(richTextProperty);
    }

    public override string GetTextPropertyName(string propertyName)
    {
      // A FontName lookup in any letter case is mapped to the Text property, because this
      // control's font applies to its text.
      if (propertyName.Equals(FontNameName, StringComparison.OrdinalIgnoreCase))
        return TextName;
      return base.GetTextPropertyName(propertyName);
    }

    public override string GetCustomFontName(string propertyName, bool allowExpressions, out bool isDefinedByExpression)
    {
      // For Text, the font is resolved through BaseControl.GetFontName from this control's
      // FontName. The allowExpressions flag is passed through, and the helper sets
      // isDefinedByExpression.
      if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase))
        return BaseControl.GetFontName(FontName, allowExpressions, out isDefinedByExpression);
      return base.GetCustomFontName(propertyName, allowExpressions, out isDefinedByExpression);
    }

    public override PropertyValue GetCustomFontPropertyValue(string propertyName)
    {
      if (propertyName.Equals(TextName, StringComparison.OrdinalIgnoreCase))
        return FontName.PropertyValue;
      return base.GetCustomFontPropertyValue(propertyName);
    }

    /// <summary>
    /// For an Image resource, resourceInfo must hold a boxed MediumType, or the unboxing cast
    /// throws. Only Internet images are searched for in the text markup.
    /// </summary>
    public override bool HasResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
    {
      if (base.HasResource(resourceKind, resourceName, resourceInfo))
        return true;
      switch (resourceKind)
      {
        case ResourceKind.Image:
          if ((MediumType)resourceInfo == MediumType.Internet && ContainsImage(Text.TypedValue.Text, resourceName))
            return true;
          break;
        case ResourceKind.Text:
          if (ContainsText(Text.TypedValue.Text, resourceName))
            return true;
          break;
        case ResourceKind.FontDefinition:
          if (ContainsFontDefinition(Text.TypedValue.Text, resourceName))
            return true;
          break;
      }
      return false;
    }

    /// <summary>
    /// Adds the references found in the Text markup to the base count. For example, 1 from the base
    /// plus 2 in the text gives 3.
    /// </summary>
    public override int GetResourceReferenceCount(ResourceKind resourceKind, string resourceName, object resourceInfo)
    {
      int result = base.GetResourceReferenceCount(resourceKind, resourceName, resourceInfo);
      switch (resourceKind)
      {
        case ResourceKind.Image:
          if ((MediumType)resourceInfo == MediumType.Internet)
            result += GetImageReferenceCount(Text.TypedValue.Text, resourceName);
          break;
        case ResourceKind.Text:
          result += GetTextReferenceCount(Text.TypedValue.Text, resourceName);
          break;
        case ResourceKind.FontDefinition:
          result += GetFontDefinitionReferenceCount(Text.TypedValue.Text, resourceName);
          break;
      }
      return result;
    }

    /// <summary>
    /// Appends entries to result after the base has added its own. An empty propertyName defaults
    /// to Text, so each added entry names the property it came from.
    /// </summary>
    public override void GetResourceReferences(string resourceSetName, ResourceElementType resourceElementType, string resourceElementSubType, string resourceElementName, string controlName, string propertyName, string eventName, ResourceKind resourceKind, string resourceName, object resourceInfo, System.Collections.Generic.List<ResourceReference> result)
    {
      base.GetResourceReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, resourceKind, resourceName, resourceInfo, result);
      switch (resourceKind)
      {
        case Types.ResourceKind.Image:
          if ((MediumType)resourceInfo == MediumType.Internet)
          {
            if (String.IsNullOrEmpty(propertyName))
              propertyName = TextName;
            GetImageReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, Text.TypedValue.Text, resourceName, result);
          }
          break;
        case Types.ResourceKind.Text:
          if (String.IsNullOrEmpty(propertyName))
            propertyName = TextName;
          GetTextReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, Text.TypedValue.Text, resourceName, result);
          break;
        case Types.ResourceKind.FontDefinition:
          if (String.IsNullOrEmpty(propertyName))
            propertyName = TextName;
          GetFontDefinitionReferences(resourceSetName, resourceElementType, resourceElementSubType, resourceElementName, controlName, propertyName, eventName, Text.TypedValue.Text, resourceName, result);
          break;
      }
    }

    /// <summary>
    /// After the base rename, the Text markup string is rewritten in place. Images are rewritten
    /// only for the Internet medium.
    /// </summary>
    public override void RenameResource(ResourceKind resourceKind, string oldResourceName, string newResourceName, object resourceInfo)
    {
      base.RenameResource(resourceKind, oldResourceName, newResourceName, resourceInfo);
      switch (resourceKind)
      {
        case Types.ResourceKind.Image:
          if ((MediumType)resourceInfo == MediumType.Internet)
            Text.TypedValue.Text = ReplaceImage(Text.TypedValue.Text, oldResourceName, newResourceName);
          break;
        case Types.ResourceKind.Text:
          Text.TypedValue.Text = ReplaceText(Text.TypedValue.Text, oldResourceName, newResourceName);
          break;
        case Types.ResourceKind.FontDefinition:
          Text.TypedValue.Text = ReplaceFontDefinition(Text.TypedValue.Text, oldResourceName, newResourceName);
          break;
      }
    }

    /// <summary>
    /// The same replace helpers are used as for renaming, but with an empty string as the new name.
    /// </summary>
    public override void DeleteResource(ResourceKind resourceKind, string resourceName, object resourceInfo)
    {
      base.DeleteResource(resourceKind, resourceName, resourceInfo);
      switch (resourceKind)
      {
        case Types.ResourceKind.Image:
          if ((MediumType)resourceInfo == MediumType.Internet)
            Text.TypedValue.Text = ReplaceImage(Text.TypedValue.Text, resourceName, string.Empty);
          break;
        case Types.ResourceKind.Text:
          Text.TypedValue.Text = ReplaceText(Text.TypedValue.Text, resourceName, string.Empty);
          break;
        case Types.ResourceKind.FontDefinition:
          Text.TypedValue.Text = ReplaceFontDefinition(Text.TypedValue.Text, resourceName, string.Empty);
          break;
      }
    }

    #endregion
  }
}
