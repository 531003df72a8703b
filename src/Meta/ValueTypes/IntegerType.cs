/*
 * Integer type with an optional maximum digit length and a list of allowed ranges. Values are held
 * as decimals; IsValid accepts a value that lies inside any range, or any value when there are no
 * ranges. MinValue and MaxValue report the overall bounds: the first range's minimum and the last
 * range's maximum when ranges exist, otherwise bounds derived from the maximum length, or infinity
 * when that is unspecified.
 */
using System;
using System.Xml.Schema;
using PritaNor.Blaise.Layout.Shared;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Globalization;

namespace PritaNor.Blaise.Meta.ValueTypes
{
  [DataContract]
  public class IntegerType : ConvertibleValueType<Decimal>, IIntegerType
  {
    [DataMember] public OptionalInteger MaxLength { get; set; }
    /// <summary>
    /// Follows the XmlSerializer ShouldSerialize pattern so an unspecified MaxLength is left out of
    /// the XML.
    /// </summary>
    public bool ShouldSerializeMaxLength()
    {
      return MaxLength.HasValue;
    }
    /// <summary>
    /// Interface view maps the optional wrapper to a nullable int; assigning null stores an
    /// unspecified length.
    /// </summary>
    int? INumberType.MaxLength 
    { 
      get {return MaxLength.ToInt();} 
      set {MaxLength = new OptionalInteger(value);}
    }
  
    [DataMember] public List<NumberRange> Ranges { get; set; }
    
    public IntegerType()
    {
      MaxLength = new OptionalInteger();
      Ranges = new List<NumberRange>();
    }

    public override Decimal TextToValue(string value)
    {
      // Leading white space and a sign are accepted but no decimal point, so "-42" parses while
      // "2.5" throws FormatException.
      return Decimal.Parse(value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
    }

    public override string ValueToText(decimal value)
    {
      return value.ToString(CultureInfo.InvariantCulture);
    }

    public override bool IsValid(decimal value)
    {
      // Ranges are tried in order and the first match ends the loop; an empty or null list accepts
      // every value without entering the loop.
      bool result = (Ranges == null || Ranges.Count == 0);
      for (int i = 0; !result && i < Ranges.Count; i++)
      {
        result = Ranges[i].IsValid(value);
      }
      return result;
    }

    [XmlIgnore][DisallowInExpression]
    public override DataType DataType { get { return DataType.Integer; } set { } }
   
    /// <summary>
    /// Builds the largest number with the given digit count as 9 plus ten times the result for one
    /// digit fewer: length 3 gives 9 + 10 * (9 + 10 * (9 + 0)) = 999; zero or negative length gives
    /// 0.
    /// </summary>
    internal static decimal GetMaxInteger(int length)
    {
      if(length > 0)
        return 9+GetMaxInteger(length-1)*10;
      else
        return 0;
    }

    public IRangeLimit MinValue
    {
      get
      {
        // Only the first range's minimum is taken, so the order of the list decides the reported
        // bound.
        if (Ranges.Count > 0)
          return Ranges[0].MinValue;
        else
        {
          // The negative bound uses one digit fewer than the positive one: MaxLength 3 gives -99
          // here and 999 in MaxValue.
          if (!MaxLength.HasValue)
            return new RangeLimit(RangeLimitKind.NegativeInfinity);
          else
            return new RangeLimit(-GetMaxInteger(MaxLength.Value-1));
        }
      }
    }

    
    public IRangeLimit MaxValue
    {
        get
        {
          // Only the last range's maximum is taken, mirroring MinValue.
          if (Ranges.Count > 0)
            return Ranges[Ranges.Count - 1].MaxValue;
          else
          {
          if (!MaxLength.HasValue)
            return new RangeLimit(RangeLimitKind.PositiveInfinity);
          else
            return new RangeLimit(GetMaxInteger(MaxLength.Value));
          }
        }
    }
  }
}
