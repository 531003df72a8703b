/*
 * A single range of a string type, modelled as a meta object holding a value typed as
 * ValueTypes.IStringType.
 */
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.ModelInfo;
using System.Xml.Serialization;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IStringRange : IMetaObject
  {
    ValueTypes.IStringType Value
    {
      get;
    }
  }
}
