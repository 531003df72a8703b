/*
 * Runtime string type whose only constraint is an optional maximum length. It supports XML
 * round-trips, checksums, key values and trimming of input. Every string passes IsValid; length is
 * handled by CutOffValueIfNeeded, which also strips characters that XML cannot carry.
 */
using System;
using System.Xml;
using MetaModel = PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Internal;
using PritaNor.Blaise.Meta.ValueTypes;
using System.Text.RegularExpressions;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  internal class StringType : ValueType<string>, IStringType
  {
    private int? _maxLength;
    private const string xmlMaxLength = "MaxLength";

    public override TypeStructure TypeStructure { get { return Runtime.Types.TypeStructure.String; } }

    public int? MaxLength
    {
      get
      {
        return _maxLength;
      }
      internal set
      {
        _maxLength = value;
      }
    }

    internal void Init(MetaModel.IStringType stringtype)
    {
      if ( stringtype.MaxLength.HasValue )
      {
        _maxLength = stringtype.MaxLength.Value;
      }
      else
      {
        _maxLength = null;
      }
    }

    protected override void WriteXmlAttributes(System.Xml.XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);
      XmlUtil.Write(writer, xmlMaxLength, MaxLength);
    }

    protected override void ReadXmlAttributes(System.Xml.XmlReader reader)
    {
      base.ReadXmlAttributes(reader);
      MaxLength = XmlUtil.ReadOptionalInt(reader, xmlMaxLength);
    }

    /// <summary>
    /// The length enters the checksum only when it is set, so a type with no limit hashes the same
    /// as its base.
    /// </summary>
    internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
    {
      base.UpdateChecksum(checksum, kind, isInsideWrappedType, hasSpecialAnswers);
      if (MaxLength.HasValue)
      {
        checksum.Next((uint)MaxLength.Value);
      }
    }

    public override bool IsValid(string value)
    {
      return true;
    }

    public override DataType DataType { get { return Meta.ValueTypes.DataType.String; } }

    /// <summary>
    /// Pads the value to MaxLength to give a fixed-width key. For example, MaxLength 5 turns "ab"
    /// into "ab   " and null into five spaces, while longer values come back unchanged. Without
    /// MaxLength, every value maps to the empty string.
    /// </summary>
    public override string ToKeyValue(string value)
    {
      if (MaxLength.HasValue)
      {
        if (value != null)
        {
          return value.PadRight(MaxLength.Value);
        }
        return string.Empty.PadRight(MaxLength.Value);
      }
      else
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Invalid XML characters are always removed. CR and LF are dropped before measuring, and the
    /// rest is truncated, only when checkForCutOff is set, the value is non-empty and MaxLength
    /// exists. For example, with MaxLength 3, "ab\r\ncd" becomes "abcd" and then "abc", with
    /// wasCutOff true.
    /// </summary>
    public string CutOffValueIfNeeded(string value, bool checkForCutOff, out bool wasCutOff)
    {
      string result;
      var max = MaxLength;
      wasCutOff = false;

      var cleanedValue = CleanInvalidXmlChars(value);

      if (checkForCutOff && !String.IsNullOrEmpty(cleanedValue))
      {
        if (max.HasValue)
        {
          // Seems like there's a discrepency between windows & mac when it comes to newlines in Java.
          // We filter the value first to make sure we're good.
          var filteredValue = cleanedValue.Replace("\n", String.Empty).Replace("\r", String.Empty);

          if (max.HasValue && filteredValue.Length > (max.Value))
          {
            result = filteredValue.Substring(0, max.Value);
            wasCutOff = true;
          }
          else
          {
            result = filteredValue;
            wasCutOff = false;
          }
        }
        else
        {
          result = cleanedValue;
          wasCutOff = false;
        }
      }
      else
      {
        result = cleanedValue;
      }

      return result;
    }

    /// <summary>
    /// Keeps tab, LF, CR and characters from space upward except U+FFFE and U+FFFF. It also removes
    /// high or low surrogates that are not part of a valid pair. Null and empty input come back as
    /// they are.
    /// </summary>
    internal static string CleanInvalidXmlChars(string text)
    {
      if (String.IsNullOrEmpty(text)) return text;

      string re = @"[^\x09\x0A\x0D\x20-\uD7FF\uE000-\uFFFD\uD800-\uDFFF]|[\uD800-\uDBFF](?![\uDC00-\uDFFF])|(?<![\uD800-\uDBFF])[\uDC00-\uDFFF]";

      return Regex.Replace(text, re, "");
    }
  }
}
