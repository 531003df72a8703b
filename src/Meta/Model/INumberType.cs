/*
 * Numeric field type with optional decimals and maximum length, a collection of ranges, and
 * overall minimum and maximum limits. AsValueType gives the type in value-type form, and IsValid
 * tests a decimal value against the type.
 */
using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using System.Xml.Schema;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;
namespace PritaNor.Blaise.Meta.Model
{
  public interface INumberType : IBlaiseType, IValueType, IConvertibleValueType, IIndexType
  {
    /// <summary>
    /// Nullable, so a null value, meaning not set, is kept apart from zero.
    /// </summary>
    int? Decimals
    {
      get; 
      set;
    }
    int? MaxLength
    {
      get; 
      set;
    }
    INumberRangeCollection Ranges
    {
      get;
    }
    IRangeLimit MaxValue
    {
      get;
    }
    IRangeLimit MinValue
    {
      get;
    }
    ValueType AsValueType
    {
      get;
    }
    bool IsValid(
      decimal value
    );
  }
}
