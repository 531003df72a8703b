/*
 * A range end that is a decimal number or negative or positive infinity, with comparison operators
 * that place negative infinity below every number and positive infinity above. The parameterless
 * constructor sets nothing, leaving Kind and Value at their default values.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Meta.ValueTypes
{
  [DataContract]
    public class RangeLimit : IRangeLimit
  {
    public RangeLimit()
    {
    }

    public RangeLimit(decimal value)
    {
      Value = value;
      Kind = RangeLimitKind.Number;
    }

    public RangeLimit(RangeLimitKind kind)
    {
      Kind = kind;
    }
    
    [DataMember]public RangeLimitKind Kind { get; set; }
    [DataMember]public virtual decimal Value { get; set; }

    public static bool operator <(RangeLimit first, RangeLimit second)
    {
        // Strict less-than: negative infinity is below anything but itself, a number is below a
        // larger number or positive infinity, and positive infinity or any other kind is below
        // nothing.
        switch (first.Kind)
        {
          case RangeLimitKind.NegativeInfinity:
            return second.Kind != RangeLimitKind.NegativeInfinity;
          case RangeLimitKind.Number:
          switch(second.Kind)
          {
            case RangeLimitKind.Number:
            return first.Value < second.Value;
            case RangeLimitKind.PositiveInfinity:
            return true;
          }
          break;
          default: return false;
        }
        return false;
    }

    public static bool operator >(RangeLimit first, RangeLimit second)
    {
      return (second < first);
    }

    public static bool operator <=(RangeLimit first, RangeLimit second)
    {
      // Two numbers compare by value and a number is at most positive infinity; every other case
      // falls back to strict less-than, so two infinities of the same kind are not <= each other.
      switch (first.Kind)
      {
        case RangeLimitKind.Number:
          switch (second.Kind)
          {
            case RangeLimitKind.Number:
              return first.Value <= second.Value;
            case RangeLimitKind.PositiveInfinity:
              return true;
          }
          break;
        default: 
          return first<second;
      }
      return false;
    }

    public static bool operator >=(RangeLimit first, RangeLimit second)
    {
      return (second <= first);
    }
  }
 
}
