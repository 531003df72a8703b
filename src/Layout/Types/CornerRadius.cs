using System;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Types
{
  /// <summary>
  /// Structure to hold corner radii
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(CornerRadiusConverter)), StyleElement]
  public struct CornerRadius
  {
    /// <summary>
    /// The order runs clockwise from top left, the same as the string form and
    /// CornerRadiusFunction.
    /// </summary>
    public CornerRadius(int topLeft, int topRight, int bottomRight, int bottomLeft)
      : this()
    {
      this.TopLeft = topLeft;
      this.TopRight = topRight;
      this.BottomRight = bottomRight;
      this.BottomLeft = bottomLeft;
    }
    public CornerRadius(int value)
      : this()
    {
      TopLeft = value;
      TopRight = value;
      BottomRight = value;
      BottomLeft = value;
    }
    /// <summary>
    /// Construct CornerRadius from string
    /// </summary>
    /// <param name="value">comma separated list of 1 or 4 integers</param>
    public CornerRadius(string value)
      : this()
    {
      // Invalid text throws through Parse.
      this.ValueAsString = value;
    }
    /// <summary>
    /// Top left radius, default 0
    /// </summary>
    [XmlIgnore]
    public int TopLeft { get; set; }
    /// <summary>
    /// Top right corner radius, default 0
    /// </summary>
    [XmlIgnore]
    public int TopRight { get; set; }
    /// <summary>
    /// Bottom right corner radius, default 0
    /// </summary>
    [XmlIgnore]
    public int BottomRight { get; set; }
    /// <summary>
    /// Bottom left radius, default 0
    /// </summary>
    [XmlIgnore]
    public int BottomLeft { get; set; }
    /// <summary>
    /// Equality of corner radii
    /// </summary>
    /// <param name="cornerRadius1">first corner radius</param>
    /// <param name="cornerRadius2">second corner radius</param>
    /// <returns>true if all corner radius are equal to the corresponding corner radius of the other one</returns>
    public static bool operator ==(CornerRadius cornerRadius1, CornerRadius cornerRadius2)
    {
      return cornerRadius1.TopLeft == cornerRadius2.TopLeft && cornerRadius1.TopRight == cornerRadius2.TopRight &&
             cornerRadius1.BottomRight == cornerRadius2.BottomRight && cornerRadius1.BottomLeft == cornerRadius2.BottomLeft;
    }
    /// <summary>
    /// Inequality of corner radii
    /// </summary>
    /// <param name="cornerRadius1">first corner radius</param>
    /// <param name="cornerRadius2">second corner radius</param>
    /// <returns>true if at least one corner radius is not equal to the corresponding corner radius of the other one</returns>
    public static bool operator !=(CornerRadius cornerRadius1, CornerRadius cornerRadius2)
    {
      // This always gives the opposite of ==.
      return cornerRadius1.TopLeft != cornerRadius2.TopLeft || cornerRadius1.TopRight != cornerRadius2.TopRight ||
             cornerRadius1.BottomRight != cornerRadius2.BottomRight ||
             !(cornerRadius1.BottomLeft == cornerRadius2.BottomLeft);
    }
    /// <summary>
    /// equality with another object
    /// </summary>
    /// <param name="obj">object to compare to</param>
    /// <returns>true if equal</returns>
    public override bool Equals(object obj)
    {
      return obj is CornerRadius && this == (CornerRadius)obj;
    }
    public static CornerRadius Parse(string value)
    {
      CornerRadius result;
      if (TryParse(value, out result))
      {
        return result;
      }
      // A plain Exception is thrown, not a FormatException.
      throw new Exception("Invalid CornerRadius");
    }
    /// <summary>
    /// Try to parse a comma separated list of 1 or 4 integers.
    /// An empty string gives a corner radius of 0.
    /// </summary>
    /// <param name="value">string to parse</param>
    /// <param name="result">parsed corner radius</param>
    /// <returns>true if parsing succeeded</returns>
    public static bool TryParse(string value, out CornerRadius result)
    {
      // Null or "" gives all zeros and true. A blank string such as " " fails, because its single
      // part is not an integer.
      if (!String.IsNullOrEmpty(value))
      {
        try
        {
          // Only 1 or 4 parts are accepted; "1,2,3" returns false. Parts are trimmed, so " 1, 2
          // ,3,4" parses.
          string[] cornerRadiusString = value.Split(new[] { ',' });
          if (cornerRadiusString.Length == 4)
          {
            int topLeft;
            int topRight;
            int bottomRight;
            int bottomLeft;
            // Int32.TryParse accepts a leading sign, so negative radii parse.
            if (!Int32.TryParse(cornerRadiusString[0].Trim(),out topLeft) || !Int32.TryParse(cornerRadiusString[1].Trim(), out topRight)
              || !Int32.TryParse(cornerRadiusString[2].Trim(), out bottomRight) || !Int32.TryParse(cornerRadiusString[3].Trim(), out bottomLeft))
            {
              result = new CornerRadius();
              return false;
            }
            result = new CornerRadius(topLeft, topRight, bottomRight, bottomLeft);
            return true;
          }
          if (cornerRadiusString.Length == 1)
          {
            int val;
            if (!Int32.TryParse(cornerRadiusString[0].Trim(), out val))
            {
              result = new CornerRadius();
              return false;
            }
            result = new CornerRadius(val);
            return true;
          }
        }
        catch
        {
        }
      }
      else
      {
        result = new CornerRadius();
        return true;
      }
      result = new CornerRadius();
      return false;
    }
    /// <summary>
    /// Accessor for serialization
    /// </summary>
    [XmlAttribute(AttributeName = "Value")]
    public string ValueAsString
    {
      get
      {
        // This round-trips through Parse; for example (1,2,3,4) is written as "1,2,3,4".
        return this.ToString();
      }
      set
      {
        // An invalid attribute value throws while deserializing.
        CornerRadius cr = Parse(value);
        TopLeft = cr.TopLeft;
        TopRight = cr.TopRight;
        BottomRight = cr.BottomRight;
        BottomLeft = cr.BottomLeft;
      }
    }
    /// <summary>
    /// Serializer: is attribute relevant?
    /// </summary>
    /// <returns>true if corner radius is not (0,0,0,0)</returns>
    public bool ShouldSerializeValueAsString()
    {
      // An all-zero radius writes no attribute. Reading it back leaves the default of zero.
      return this.TopLeft != 0 || this.TopRight != 0 || this.BottomRight != 0 || this.BottomLeft != 0;
    }

    /// <summary>
    /// Single value if all radii are equal, otherwise a comma separated list of 4 values
    /// </summary>
    /// <returns>string representation</returns>
    public override string ToString()
    {
      // This is true only when all four values are equal; (3,3,3,3) gives "3".
      if (this.TopLeft == this.BottomRight && this.TopRight == this.BottomLeft && this.TopLeft == this.TopRight)
      {
        return this.TopLeft.ToString();
      }
      return String.Format("{0},{1},{2},{3}", this.TopLeft, this.TopRight, this.BottomRight, this.BottomLeft);
    }
  }
}
