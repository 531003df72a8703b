/*
 * Defines what a time type exposes: it is a Blaise value type that converts to DateTime, with a
 * TimeType value type behind it.
 */
using System;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Identification;
using System.Xml.Schema;
using System.Xml.Serialization;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;
namespace PritaNor.Blaise.Meta.Model
{
  /// <summary>
  /// Time type that converts to DateTime.
  /// </summary>
  public interface ITimeType : IBlaiseType, IValueType, IConvertibleValueType<DateTime>, IConvertibleValueType
  {
    /// <summary>
    /// Declared with new, so this TimeType-typed property takes precedence over any same-named
    /// member from the base interfaces.
    /// </summary>
    new ValueTypes.TimeType AsValueType
    {
      get;
    }
  }
}
