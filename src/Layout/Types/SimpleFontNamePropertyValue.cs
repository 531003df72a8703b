/*
 * SimpleFontNamePropertyValue is a string value for font-name properties that also accepts two
 * brace forms: "{CombinedFont name[,value]}" and "{Font
 * family,size,bold,italic,underline,color[,value]}". SetExplicitValue parses the first form into
 * CombinedFontName and the second into a StyleableFontDefinition. In both forms the optional
 * trailing part becomes the plain string value. GetStringValue rebuilds the same text from
 * whichever of the two is set. Plain text, or a direct Value assignment, clears both through
 * ResetIsParsed.
 */
namespace PritaNor.Blaise.Layout.Types
{
  using PritaNor.Blaise.Layout.Expressions;
  using System;
  using System.Collections.Generic;
  using System.Linq;

  public class SimpleFontNamePropertyValue : SimplePropertyValue<String>
  {
    public const String FontPrefix = "{Font ";
    public const String CombinedFontPrefix = "{CombinedFont ";

    internal SimpleFontNamePropertyValue(FontNameProperty parent)
      : base(parent)
    { }

    internal SimpleFontNamePropertyValue(FontNameProperty parent, String value)
      : base(parent, value)
    { }

    internal SimpleFontNamePropertyValue(FontNameProperty parent, SerializedValue value)
      : base(parent, value)
    { }

    public SimpleFontNamePropertyValue(FontNameProperty parent, SimplePropertyValue<String> other)
      : base(parent, other)
    { }

    public StyleableFontDefinition FontDefinition { get; set; }

    public String CombinedFontName { get; set; }

    protected override String GetStringValue()
    {
      if (! String.IsNullOrEmpty(this.CombinedFontName))
      {
        // For example, CombinedFontName "Heading" with TypedValue "Arial" gives "{CombinedFont
        // Heading,Arial}". An empty TypedValue gives "{CombinedFont Heading}".
        String fontAsString = CombinedFontPrefix + CombinedFontName;
        String valuesString = String.Empty;
        if (! String.IsNullOrEmpty(this.TypedValue))
        {
          valuesString = "," + this.TypedValue;
        }
        return fontAsString + valuesString + "}";
      }
      else if (this.FontDefinition != null)
      {
        // The six fields are joined in the same order that SetExplicitValue reads them back.
        String fontAsString = FontPrefix + String.Join(
          ",",
          FontDefinition.Family.ToString(),
          FontDefinition.Size.ToString(),
          FontDefinition.Bold.ToString(), 
          FontDefinition.Italic.ToString(), 
          FontDefinition.Underline.ToString(), 
          FontDefinition.Color.ToString());
        String valuesString = String.Empty;
        if (! String.IsNullOrEmpty(this.TypedValue))
        {
          valuesString = "," + this.TypedValue;
        }
        return fontAsString + valuesString + "}";
      }
      // This branch is reached only when neither a combined name nor a font definition is set.
      return base.GetStringValue();
    }

    protected override void SetExplicitValue(String value)
    {
      if (! string.IsNullOrEmpty(value))
      {
        // Only leading whitespace is trimmed. The prefix match ignores case, but the closing brace
        // must be the last character.
        value = value.TrimStart();
      }
      if (value != null && value.StartsWith(CombinedFontPrefix, StringComparison.OrdinalIgnoreCase) && value.EndsWith("}"))
      {
        try
        {
          value = value.Substring(CombinedFontPrefix.Length).TrimStart();
          // This strips the prefix and the closing brace and trims the ends. The comma-separated
          // parts themselves are not trimmed: " {CombinedFont  Heading , Arial }" yields the name
          // "Heading " and the value " Arial".
          value = value.Substring(0, value.Length - 1).TrimEnd();
          string[] parts = value.Split(',');
          this.FontDefinition = null;
          this.CombinedFontName = parts[0];
          if (parts.Length >= 2)
          {
            // Only the first two parts are used; any further parts are ignored.
            base.SetExplicitValue(parts[1]);
          }
          else
          {
            base.SetExplicitValue(String.Empty);
          }
        }
        catch
        {
          SetIncorrectValue(value);
        }
      }
      else if (value != null && value.StartsWith(FontPrefix, StringComparison.OrdinalIgnoreCase) && value.EndsWith("}"))
      {
        try
        {
          value = value.Substring(FontPrefix.Length).TrimStart();
          value = value.Substring(0, value.Length - 1).TrimEnd();
          string[] parts = value.Split(',');
          // With fewer than six parts nothing is assigned and no error is recorded, so the
          // previous value and font state remain.
          if (parts.Length >= 6)
          {
            StyleableFontDefinition fontDef = new StyleableFontDefinition(false);
            fontDef.FamilyProperty = parts[0];
            fontDef.SizeProperty = parts[1];
            fontDef.BoldProperty = parts[2];
            fontDef.ItalicProperty = parts[3];
            fontDef.UnderlineProperty = parts[4];
            fontDef.ColorProperty = parts[5];
            this.FontDefinition = fontDef;
            this.CombinedFontName = null;
            // The seventh part becomes the plain value, and anything after it is ignored.
            if (parts.Length >= 7)
            {
              base.SetExplicitValue(parts[6]);
            }
            else
            {
              base.SetExplicitValue(String.Empty);
            }
          }
        }
        catch
        {
          SetIncorrectValue(value);
        }
      }
      else
      {
        base.SetExplicitValue(value);
        // Plain text clears any parsed font information, so GetStringValue falls back to the base
        // text.
        ResetIsParsed();
      }
    }

    public override void ApplyStyle(Style style)
    {
      // The base value is styled first, then the font definition is styled separately.
      base.ApplyStyle(style);
      if (this.FontDefinition != null)
      {
        this.FontDefinition.ApplyStyle(style);
      }
    }

    public override object Value
    {
      get
      {
        return base.Value;
      }
      // Any direct assignment drops the parsed font information.
      internal set
      {
        base.Value = value;
        ResetIsParsed();
      }
    }

    public override void CopyTo(SimplePropertyValue target)
    {
      base.CopyTo(target);
      SimpleFontNamePropertyValue typedTarget = target as SimpleFontNamePropertyValue;
      if (typedTarget != null)
      {
        // CombinedFontName is always copied, but FontDefinition is copied only when the source has
        // one. A source without a definition leaves the target's existing one in place.
        typedTarget.CombinedFontName = this.CombinedFontName;
        if (this.FontDefinition != null)
        {
          // The definition is cloned, so the target does not share the source's instance.
          typedTarget.FontDefinition = this.FontDefinition.Clone();
        }
      }
    }

    public void ResetIsParsed()
    {
      this.FontDefinition = null;
      this.CombinedFontName = null;
    }
  }
}
