/*
 * An integer that may be unspecified, stored as a kind flag plus a value so both can be
 * serialized; ToInt converts it to a nullable int and the nullable constructor converts back.
 */
using System;
using System.Runtime.Serialization;


namespace PritaNor.Blaise.Meta.ValueTypes
{
  [DataContract]
  public class OptionalInteger : IOptionalInteger
  {

      public OptionalInteger()
      {
        Kind = OptionalIntegerKind.Unspecified; 
      }

      public OptionalInteger(int? value)
      {
        if (value.HasValue)
        {
          Kind = OptionalIntegerKind.Number;
          Value = value.Value;
        }
        else
          Kind = OptionalIntegerKind.Unspecified; 
      }

      [DataMember]
      public virtual OptionalIntegerKind Kind { get; set; }
      [DataMember]
      public virtual Int32 Value { get; set; }
    
    public bool HasValue
    {
      // Only the Number kind counts as a value; Value is ignored for any other kind.
      get {return Kind == OptionalIntegerKind.Number;}
    }

    public int? ToInt()
    {
      if (HasValue)
        return Value;
      else
        return null;

    }
  }
}
