/*
 * PropertyStyle records how one named property is styled: either as a literal value or as a key
 * into a Style's items. It reads and writes that choice as attributes of a single PropertyStyle
 * XML element. InitFrom fills an entry from a Property that passes the allowance checks, and
 * ApplyStyle turns a key reference into a new value entry by looking the key up in a Style. Kind
 * is not stored independently but follows whichever of the Value or StyleElementKey setters ran
 * last. Two singleton comparers order entries by name, then by kind, then by value text or key.
 */
namespace PritaNor.Blaise.Layout.Types
{
  using PritaNor.Blaise.Layout.Shared;
  using PritaNor.Blaise.Layout.Expressions;
  using System;
  using System.Collections.Generic;
  using System.Xml.Serialization;

  public class PropertyStyle : IXmlSerializable
  {
    #region Fields

    internal const string elementName = "PropertyStyle";
    internal const string kindName    = "Kind";
    internal const string nameName    = "Name";
    internal const string keyName     = "StyleElementKey";
    internal const string typeName    = "Type";
    internal const string valueName   = "Value";

    /// <summary>
    /// IsExcludedPropertyName matches these names without regard to case, so
    /// IsSimpleAllowedProperty never lets a property with one of these names into a style.
    /// </summary>
    internal static readonly String[] excludedPropertyNames = {
      "Visibility", "Height", "Width", "MinHeight", "MinWidth", "MaxHeight", "MaxWidth",
      "Orientation", "TickPlacement", "TicksPerInterval", "ThumbSize", "TrackSize", "LabelInterval",
      "MaximumResultCount", "RowHeight"
    };

    private string _name;
    private PropertyStyleKind _kind;
    private object _value;
    private string _styleElementKey;

    #endregion

    public static Boolean IsExcludedPropertyName(String name)
    {
      StringComparer sc = StringComparer.InvariantCultureIgnoreCase;
      Boolean result = false;
      // The loop stops at the first match. A null name equals no entry, so it yields false.
      for (Int32 i = excludedPropertyNames.GetLowerBound(0); ! result && i <= excludedPropertyNames.GetUpperBound(0); i += 1)
      {
        result = sc.Equals(name, excludedPropertyNames[i]);
      }
      return result;
    }

    public PropertyStyle()
      : base()
    {
      // Both start empty, and both setters reject null, so the comparers can call CompareTo on
      // them without a null check.
      _name = String.Empty;
      _styleElementKey = String.Empty;
    }

    public String Name
    {
      get { return _name; }
      // A null assignment is ignored and the previous name is kept.
      set { if (value != null) { _name = value; } }
    }

    public PropertyStyleKind Kind
    {
      get { return _kind; }
    }

    #region IXmlSerializable Members

    public System.Xml.Schema.XmlSchema GetSchema()
    {
      return null;
    }

    public void ReadXml(System.Xml.XmlReader reader)
    {
      this.ReadXmlAttributes(reader);
      // The attributes must be read while the reader is still on the start tag. ReadStartElement
      // then moves past it, and WriteXml never writes any child content for it to skip.
      reader.ReadStartElement();
    }

    virtual protected void ReadXmlAttributes(System.Xml.XmlReader reader)
    {
      this.Name = reader.GetAttribute(nameName);
      String kindStr = reader.GetAttribute(kindName);
      // With no Kind attribute, only Name is read and _kind keeps its prior value. An unparsable
      // Kind makes TryParse set _kind to the enum's zero value.
      if (kindStr != null && Enum.TryParse<PropertyStyleKind>(kindStr, out _kind))
      {
        switch (_kind)
        {
          case PropertyStyleKind.Value:
            String shortTypeName = reader.GetAttribute(typeName);
            String valueAsString = reader.GetAttribute(valueName);
            // The short type name is expanded through Style.GetFullTypeName and resolved
            // case-insensitively. Passing false means an unknown type yields null rather than
            // throwing.
            Type valueType = Type.GetType(Style.GetFullTypeName(shortTypeName), false, true);
            // This writes _value directly rather than through the Value setter, so the parsed Kind
            // is left as read.
            this._value = Style.CreateStyleObject(valueType, valueAsString);
            break;
          case PropertyStyleKind.StyleElement:
            this._styleElementKey = reader.GetAttribute(keyName);
            break;
        }
      }
    }

    /// <summary>
    /// This lets a caller check that the reader sits on a PropertyStyle start tag before it
    /// constructs an entry and calls ReadXml.
    /// </summary>
    public static bool PropertyStyleAhead(System.Xml.XmlReader reader)
    {
      return reader.IsStartElement(elementName);
    }

    public void WriteXml(System.Xml.XmlWriter writer)
    {
      // This method writes the whole element, both start and end tag, with attributes only. That
      // matches ReadXml, which consumes just attributes and the start element.
      writer.WriteStartElement(elementName);
      this.WriteXmlAttributes(writer);
      writer.WriteEndElement();
    }

    virtual protected void WriteXmlAttributes(System.Xml.XmlWriter writer)
    {
      writer.WriteAttributeString(nameName, this.Name);
      // Kind is written by its enum name, which is the form ReadXmlAttributes parses back with
      // Enum.TryParse.
      writer.WriteAttributeString(kindName, Enum.GetName(typeof(PropertyStyleKind), this.Kind));
      switch(this.Kind)
      {
        case PropertyStyleKind.Value:
          // Setting a null Value switches Kind to None, so an entry of kind Value normally holds a
          // non-null value here.
          Type valueType = this.Value.GetType();
          // The type name is shortened with Style.GetShortTypeName; reading expands it again with
          // Style.GetFullTypeName.
          writer.WriteAttributeString(typeName, Style.GetShortTypeName(valueType.ToString()));
          writer.WriteAttributeString(valueName, Style.GetValueString(this.Value, valueType));
          break;
        case PropertyStyleKind.StyleElement:
          writer.WriteAttributeString(keyName, this.StyleElementKey);
          break;
      }
    }

    #endregion

    /// <summary>
    /// The comparer uses this to order value entries. A null value becomes an empty string, so the
    /// comparison has a string on both sides.
    /// </summary>
    internal String ValueAsString
    {
      get 
      {
        if (this.Value == null)
        {
          return String.Empty;
        }
        else
        {
          return Style.GetValueString(this.Value, null);
        }
      }
    }

    public Object Value
    {
      get { return this._value; }
      // _styleElementKey is not cleared here. A stale key stays stored but is ignored while Kind
      // is Value.
      set { this._value = value; _kind = (value != null ? PropertyStyleKind.Value : PropertyStyleKind.None); }
    }

    public String StyleElementKey
    {
      get { return this._styleElementKey; }
      set 
      { 
        if (value != null) 
        {
          this._styleElementKey = value;
        }
        else
        {
          this._styleElementKey = String.Empty;
        }
        // Null or empty gives None even if a value is still stored. For example, setting Value = 5
        // and then StyleElementKey = "" leaves _value at 5 but Kind at None.
        this._kind = (String.IsNullOrEmpty(value) ? PropertyStyleKind.None : PropertyStyleKind.StyleElement);
      }
    }

    public bool IsRelevant
    {
      get { return ! String.IsNullOrEmpty(this.Name) && this.Kind != PropertyStyleKind.None; }
    }

    /// <summary>
    /// Strings and booleans are refused on top of the simple-allowed checks and the styleable flag.
    /// </summary>
    public static Boolean CanInitFrom(Property property)
    {
      return IsSimpleAllowedProperty(property) && property.IsStyleable && 
          property.ValueType != typeof(string) && property.ValueType != typeof(bool);
    }

    public static bool IsSimpleAllowedProperty(Property property)
    {
      return property != null && 
             property.HasSimpleValue && 
          ! property.UseControlStyle && 
          ! String.IsNullOrEmpty(property.Name) && 
          ! PropertyStyle.IsExcludedPropertyName(property.Name);
    }

    /// <summary>
    /// UseStyle wins over UseExplicit. If neither is set, only Name changes and Kind stays as it
    /// was, which is None on a fresh instance.
    /// </summary>
    public void InitFrom(Property property)
    {
      if (CanInitFrom(property))
      {
        this.Name = property.Name;
        if (property.UseStyle)
        {
          this.StyleElementKey = property.StyleKey;
        }
        else if (property.UseExplicit)
        {
          this.Value = property.Value;
        }
      }
    }

    /// <summary>
    /// Entries that are not key references, None included, come back unchanged. A key reference
    /// returns a new value entry when the style holds the key, and null otherwise. For example, key
    /// "Accent" with style.Items["Accent"] = Red gives a new entry with Value Red and Kind Value.
    /// </summary>
    public PropertyStyle ApplyStyle(Style style)
    {
      if (this.Kind == PropertyStyleKind.StyleElement)
      {
        if (style != null && style.Items.ContainsKey(this.StyleElementKey))
        {
          return new PropertyStyle { 
            Name = this.Name, 
            Value = style.Items[this.StyleElementKey] 
          };
        }
        else
        {
          return null;
        }
      }
      else
      {
        return this;
      }
    }
  }

  public class PropertyStyleComparer : IComparer<PropertyStyle>
  {
    /// <summary>
    /// This single shared instance is exposed through Instance; the private constructor prevents
    /// any others.
    /// </summary>
    private static PropertyStyleComparer _instance = new PropertyStyleComparer();

    private PropertyStyleComparer() { }

    public int Compare(PropertyStyle x, PropertyStyle y)
    {
      int result = PropertyStyleNameComparer.Instance.Compare(x, y);

      if (result == 0)
      {
        // The reversed subtraction puts the kind with the higher numeric value first when names
        // are equal.
        result = (int)y.Kind - (int)x.Kind;
      }

      if (result == 0)
      {
        switch (x.Kind)
        {
          case PropertyStyleKind.Value:
            // Values compare by their string forms, so "10" sorts before "9".
            result = x.ValueAsString.CompareTo(y.ValueAsString);
            break;
          case PropertyStyleKind.StyleElement:
            result = x.StyleElementKey.CompareTo(y.StyleElementKey);
            break;
        }
      }
      return result;
    }

    public static PropertyStyleComparer Instance
    {
      get { return _instance; }
    }
  }
  public class PropertyStyleNameComparer : IComparer<PropertyStyle>
  {
    private static PropertyStyleNameComparer _instance = new PropertyStyleNameComparer();

    private PropertyStyleNameComparer() { }

    public int Compare(PropertyStyle x, PropertyStyle y)
    {
      // Names are compared with culture-sensitive CompareTo.
      return x.Name.CompareTo(y.Name);
    }

    public static PropertyStyleNameComparer Instance
    {
      get { return _instance; }
    }
  }
}
