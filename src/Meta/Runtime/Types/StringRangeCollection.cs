/*
 * Holds the string ranges of a type, filled either from a model collection through Init, where
 * each range becomes a simple range holding its string form, or from XML through GetNextItem,
 * where null ends the list. Checksums, copies into another collection and the interface members
 * all walk the same stored ranges.
 */
using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  using Model = PritaNor.Blaise.Meta.Model;
  internal class StringRangeCollection : RangeCollection<StringRange, string, IStringRange>, IStringRangeCollection
  {
    internal void Init(Model.IStringRangeCollection ranges)
    {
      if (ranges != null)
      {
        foreach (var oldRange in ranges)
        {
          var newRange = StringRange.Convert(oldRange);
          if (newRange != null)
          {
            Add(newRange);
          }
        }
      }
    }

    public bool IsIndexRangeCollection
    {
      get
      {
        // Counts as an index range collection only when the single range it holds is an index
        // range.
        return (Count == 1) && (Items[0].IsIndexRange == true);
      }
    }

    protected override StringRange GetNextItem(XmlReader reader)
    {
      return StringRange.StringRangeAhead(reader);
    }

    /// <summary>
    /// Feeds each range's checksum in collection order, so reordering the ranges changes the
    /// result.
    /// </summary>
    internal void UpdateChecksum(Checksum checksum)
    {
      foreach (var range in this)
      {
        ((StringRange)range).UpdateChecksum(checksum);
      }
    }

    internal void CopyTo(StringRangeCollection target)
    {
      if (target != null)
      {
        foreach (var source in this)
        {
          var numberRange = (StringRange)source;
          // Clones each range so the target does not share instances with this collection.
          target.Add(numberRange.Clone() as StringRange);
        }
      }
    }

    /// <summary>
    /// Explicit interface members expose the stored ranges typed as IStringRange and
    /// IRangeCollection.
    /// </summary>
    IStringRange IRangeCollection<IStringRange, string>.this[int index]
    {
      get
      {
        return base[index];
      }
    }

    int IRangeCollection.Count
    {
      get
      {
        return Count;
      }
    }

  }
}
