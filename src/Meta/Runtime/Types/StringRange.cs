/*
 * Base class for string ranges, with factories that create an empty range of a given RangeKind for
 * conversion, cloning and XML reading.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime.Internal;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  using Model = PritaNor.Blaise.Meta.Model;
  internal abstract class StringRange : Range<string>, IStringRange
  {
    public virtual bool IsIndexRange { get { return false;} }

    /// <summary>
    /// Any model range becomes a SimpleStringRange that holds the text returned by the old range's
    /// ToString.
    /// </summary>
    internal static StringRange Convert(Model.IStringRange oldRange)
    {
      var range = new SimpleStringRange();
      range.Value = oldRange.ToString();
      return range;
    }

    internal static StringRange Create(RangeKind kind)
    {
      switch (kind)
      {
        case RangeKind.Simple:
          return new SimpleStringRange();
        case RangeKind.MinMaxRange:
          return new MinMaxStringRange();
        default:
          throw new ArgumentException("Unexpected RangeKind");
      }
    }

    internal override BaseRange Create()
    {
      return Create(Kind);
    }

    /// <summary>
    /// Only peeks at the reader. It returns an empty range of the kind named by the Kind attribute
    /// and leaves the caller to read the content. Enum.Parse throws when the kind is missing or
    /// unknown.
    /// </summary>
    internal static StringRange StringRangeAhead(XmlReader reader)
    {
      if (reader.IsStartElement(xmlRange))
      {
        return Create((RangeKind)Enum.Parse(typeof(RangeKind), reader.GetAttribute(xmlKind)));
      }
      return null;
    }

    /// <summary>
    /// Adds only the kind to the checksum; subclasses add their own data.
    /// </summary>
    internal virtual void UpdateChecksum(Checksum checksum)
    {
      checksum.Next((uint)Kind);
    }
  }
}
