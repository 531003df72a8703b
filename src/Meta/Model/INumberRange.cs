/*
 * A single range of a number type, modelled as a meta object with a lower and an upper limit.
 */
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.ModelInfo;
using System.Xml.Serialization;
namespace PritaNor.Blaise.Meta.Model
{
  public interface INumberRange : IMetaObject
  {
    IRangeLimit MaxValue
    {
      get;
    }
    IRangeLimit MinValue
    {
      get;
    }
  }
}
