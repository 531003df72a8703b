/*
 * Real number type with an optional decimal count, an optional maximum length and a list of
 * allowed ranges. Text conversion uses a period as the decimal separator regardless of culture,
 * and formatting pads to the decimal count when it is set. IsValid accepts a value inside any
 * range, or any value with no ranges. MinValue and MaxValue come from the first and last range, or
 * without ranges from the maximum length and decimals, or infinity.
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
    public class RealType : ConvertibleValueType<Decimal>, IRealType
  {
      [DataMember] public OptionalInteger Decimals { get; set; }
      [DataMember] public OptionalInteger MaxLength { get; set; }

      /// <summary>
      /// XmlSerializer ShouldSerialize hooks that leave unspecified Decimals and MaxLength out of
      /// the XML.
      /// </summary>
      public bool ShouldSerializeDecimals()
      {
        return Decimals.HasValue;
      }

      public bool ShouldSerializeMaxLength()
      {
        return MaxLength.HasValue;
      }


      int? IRealType.Decimals
      {
        get { return Decimals.ToInt(); }
        set { Decimals = new OptionalInteger(value); }
      }
      int? INumberType.MaxLength 
      { 
        get {return MaxLength.ToInt();} 
        set {MaxLength = new OptionalInteger(value);}
      }
  
      [DataMember] public List<NumberRange> Ranges { get; set; }

      public RealType()
      {
        Decimals = new OptionalInteger();
        MaxLength = new OptionalInteger();
        Ranges = new List<NumberRange>();
      }

    [XmlIgnore][DisallowInExpression]
    public override DataType DataType { get { return DataType.Real; } set { } }

    public override decimal TextToValue(string value)
    { 
      
      NumberStyles style = NumberStyles.AllowLeadingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;
      // Accepts leading white space, a sign and a period as decimal point but no thousands
      // separator or exponent, so "-12.50" parses while "1,000" throws FormatException.
      return Decimal.Parse(value, style, FormatInfo);
    }

    public override string ValueToText(decimal value)
    {
      // Format "F" uses NumberDecimalDigits from FormatInfo, so with Decimals 2 the value 3.5
      // becomes "3.50"; without Decimals the general format keeps the decimal's own scale.
      if (Decimals.HasValue)
        return value.ToString("F", FormatInfo);
      else
        return value.ToString(FormatInfo);
    }

    public bool IsInteger
    {
      // Only an explicit Decimals of 0 counts as integer; unspecified Decimals gives false.
      get {return Decimals.HasValue && Decimals.Value==0;}
    }

    public IRangeLimit MinValue
    {
      get
      {
        if (Ranges.Count > 0)
          return Ranges[0].MinValue;
        else
        {
          // Without decimals this matches IntegerType; with decimals the negative bound uses one
          // length unit fewer, so MaxLength 6 and Decimals 2 give -(99 + 0.99) = -99.99.
          if (!MaxLength.HasValue)
            return new RangeLimit(RangeLimitKind.NegativeInfinity);
          else
            if (!Decimals.HasValue || Decimals.Value==0)
              return new RangeLimit(-IntegerType.GetMaxInteger(MaxLength.Value - 1));
            else
              return new RangeLimit(-GetMaxReal(MaxLength.Value - 1, Decimals.Value));
        }
      }
    }

    public IRangeLimit MaxValue
    {
      get
      {
        if (Ranges.Count > 0)
          return Ranges[Ranges.Count-1].MaxValue;
        else
        {
          // Length covers integer digits, decimals and one more position: MaxLength 6 and Decimals
          // 2 leave 6 - 2 - 1 = 3 integer digits, giving 999 + 0.99 = 999.99.
          if (!MaxLength.HasValue)
            return new RangeLimit(RangeLimitKind.PositiveInfinity);
          else
            if (!Decimals.HasValue || Decimals.Value==0)
              return new RangeLimit(IntegerType.GetMaxInteger(MaxLength.Value));
            else
              return new RangeLimit(GetMaxReal(MaxLength.Value, Decimals.Value));
        }
      }
    }

    private static decimal GetMaxReal(int length, int decimals)
    {
      return IntegerType.GetMaxInteger(length - decimals - 1) + GetMaxDecimals(decimals);
    }

    /// <summary>
    /// Builds 0.9, 0.99, 0.999 and so on by recursion: each step adds 0.9 and shifts the rest one
    /// place right, so length 2 gives 0.9 + 0.9 * 0.1 = 0.99.
    /// </summary>
    private static decimal GetMaxDecimals(int length)
    {
      if (length > 0)
        return 9M * 0.1M + GetMaxDecimals(length - 1) * 0.1M;
      else
        return 0; 
    }

    private NumberFormatInfo FormatInfo
    {
      get 
      {
        // A fresh NumberFormatInfo per call with a fixed period separator makes parsing and
        // formatting independent of the current culture.
        var result = new NumberFormatInfo(); 
        if (Decimals.HasValue)
          result.NumberDecimalDigits = Decimals.Value;
        result.NumberDecimalSeparator = ".";
        return result;
      }
    }

    public override bool IsValid(decimal value)
    {
      // Same first-match range search as IntegerType: an empty or null list accepts every value.
      bool result = (Ranges == null || Ranges.Count == 0);
      for (int i = 0; !result && i < Ranges.Count; i++)
      {
        result = Ranges[i].IsValid(value);
      }
      return result;
    }
  }
}
