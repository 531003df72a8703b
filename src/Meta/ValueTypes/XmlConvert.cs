/*
 * Converts range limit kinds and classification depth kinds to and from their XML names. Writing
 * maps each known kind to a fixed name and returns an empty string for anything else; reading
 * compares case-insensitively under the invariant culture and throws InvalidCastException for an
 * unknown name. The exception message comes from a resource format filled with the rejected value
 * and the type name.
 */
using System;
using System.Globalization;
using PritaNor.Blaise.Meta.ValueTypes.Properties;

namespace PritaNor.Blaise.Meta.ValueTypes
{
  public static class XmlConvert
  {

    #region RangeLimitKind
    private const String XmlNumberLimitName = "Number";
    private const String RangeLimitName = "RangeLimit";
    private const String XmlPositiveInfinityLimitName = "PositiveInfinity";
    private const String XmlNegativeInfinityLimitName = "NegativeInfinity";
    private const String XmlUnspecifiedName = "Unspecified";
    private const string ClassificationDepthName = "ClassificationDepth";
    private const String XmlAnyName = "Any";
    private const String XmlCompleteName = "Complete";
    private const String XmlMinimumName = "Minimum";

    public static String ToString(RangeLimitKind value)
    {
      switch (value)
      {
        case RangeLimitKind.Number: return XmlNumberLimitName;
        
        case RangeLimitKind.NegativeInfinity: return XmlNegativeInfinityLimitName;
        
        case RangeLimitKind.PositiveInfinity: return XmlPositiveInfinityLimitName;

        // Kinds other than the three listed give an empty string, which ToRangeLimitKind rejects,
        // so a round trip works only for the listed kinds.
        default: return String.Empty;
      }
    }

    public static RangeLimitKind ToRangeLimitKind(String value)
    {
      // Case-insensitive, so "positiveinfinity" and "PositiveInfinity" both give PositiveInfinity;
      // null matches no name and ends in the exception.
      StringComparer scinvariantIC = StringComparer.InvariantCultureIgnoreCase;
      if (scinvariantIC.Equals(value, XmlNumberLimitName))
        return RangeLimitKind.Number;
      if (scinvariantIC.Equals(value, XmlNegativeInfinityLimitName))
        return RangeLimitKind.NegativeInfinity;
      if (scinvariantIC.Equals(value, XmlPositiveInfinityLimitName))
        return RangeLimitKind.PositiveInfinity;

      throw CreateXmlCastException(RangeLimitName, value);
    }
#endregion

    #region ClassificationDepth
    public static String ToString(ClassificationDepthKind value)
    {
      switch (value)
      {
        case ClassificationDepthKind.Any: return XmlAnyName;

        case ClassificationDepthKind.Complete: return XmlCompleteName;

        case ClassificationDepthKind.Minimum: return XmlMinimumName;

        // Same empty-string fallback as for range limit kinds.
        default: return String.Empty;
      }
    }

    public static ClassificationDepthKind ToClassificationDepthKind(String value)
    {
      StringComparer scinvariantIC = StringComparer.InvariantCultureIgnoreCase;
      // Same case-insensitive matching as ToRangeLimitKind; null or an unknown name throws
      // InvalidCastException naming ClassificationDepth.
      if (scinvariantIC.Equals(value, XmlCompleteName))
        return ClassificationDepthKind.Complete;
      if (scinvariantIC.Equals(value, XmlAnyName))
        return ClassificationDepthKind.Any;
      if (scinvariantIC.Equals(value, XmlMinimumName))
        return ClassificationDepthKind.Minimum;
      
      throw CreateXmlCastException(ClassificationDepthName, value);
    }
#endregion
    
    private static InvalidCastException CreateXmlCastException(string typeName, string incorrectValue)
    {
      // The rejected value fills slot 0 and the type name slot 1 of the resource format, which is
      // applied with the current culture.
      return new InvalidCastException(String.Format(CultureInfo.CurrentCulture, Resources.msgXmlInvalidCast, incorrectValue, typeName));
    }
  }
}
