/*
 * Creates an empty value type of the requested kind, with the defaults each constructor sets; a
 * DataType without a case here throws ArgumentException.
 */
using System;
using PritaNor.Blaise.Layout.Shared;


namespace PritaNor.Blaise.Meta.ValueTypes
{

  public static class ValueTypeFactory
  {
    public static ValueType CreateType(DataType datatype)
    {
      switch (datatype)
      {
        
        case DataType.Classification: return new ClassificationPseudoType();
        
        case DataType.Date: return new DateType();

        case DataType.Enumeration: return new EnumerationType();

        case DataType.Integer: return new IntegerType();
        
        case DataType.Real: return new RealType();
 
        case DataType.Set: return new SetType();

        case DataType.String: return new StringType();

        case DataType.Time: return new TimeType();

        // Reached by any DataType value without a concrete class above, including undefined
        // numeric enum values.
        default: throw new ArgumentException("Invalid datatype");
      }
    }
  }
}
