/*
 * A numeric interval whose ends may be numbers or infinities; a new range is unbounded on both
 * sides.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Meta.ValueTypes
{
  [DataContract]
  public class NumberRange : INumberRange
  {
      [DataMember]public RangeLimit MinValue { get; set; }
      [DataMember]public RangeLimit MaxValue { get; set; }
      
      public NumberRange()
      {
        MinValue = new RangeLimit();
        MinValue.Kind = RangeLimitKind.NegativeInfinity;
        MaxValue = new RangeLimit();
        MaxValue.Kind = RangeLimitKind.PositiveInfinity;
      }

    public bool IsValid(decimal value)
    {
        // Wraps the value as a number limit so the RangeLimit operators compare it; a null end
        // counts as unbounded and both ends are inclusive, so 5 and 10 both lie in the range from
        // 5 to 10.
        RangeLimit limit = new RangeLimit(value);
        return 
          ((MinValue == null) || MinValue <= limit) && 
          ((MaxValue == null) || limit <= MaxValue);
    }

    IRangeLimit INumberRange.MaxValue
    {
      get { return MaxValue; }
    }

    IRangeLimit INumberRange.MinValue
    {
      get { return MinValue; }
    }
    }
}
