using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;
namespace PritaNor.Blaise.Meta.Model
{
  /// <summary>
  /// Composed set type that converts to and from an Int32 array and has an optional, settable
  /// cardinality.
  /// </summary>
  public interface ISetType : IComposedType, IValueType, IConvertibleValueType<Int32[]>
  {
    int? Cardinality
    {
      set;
      get;
    }
    /// <summary>
    /// Hides the inherited AsValueType with one typed as ValueTypes.SetType.
    /// </summary>
    new ValueTypes.SetType AsValueType
    {
      get;
    }
  }
}
