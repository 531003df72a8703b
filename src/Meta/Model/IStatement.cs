/*
 * Statement in the meta model that reports its structure kind and whether it was generated.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IStatement : IMetaObject
  {
    StatementStructure StatementStructure
    {
      get; 
    }
    bool IsGenerated
    {
      get;
    }
  }
}
