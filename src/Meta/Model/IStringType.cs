/*
 * String field type with an optional, settable maximum length and a flag for implicit standard
 * length.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.Parsing;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.ModelInfo;
using ValueType = PritaNor.Blaise.Meta.ValueTypes.ValueType;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IStringType : IBlaiseType, IValueType, IValueType<string>
  {
    /// <summary>
    /// Nullable, so a null value, meaning not set, is kept apart from any length.
    /// </summary>
    int? MaxLength
    {
      get; 
      set;
    }
    bool IsImplicitStandardLength
    {
      get;
      set;
    }
    /// <summary>
    /// Hides the inherited AsValueType with one typed as ValueTypes.StringType.
    /// </summary>
    new ValueTypes.StringType AsValueType
    {
      get;
    }
  }
}
