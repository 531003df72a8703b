/*
 * Set expression that holds its elements in an expression collection and supplies field
 * information.
 */
using PritaNor.Blaise.Meta.Identification;
using System.Xml.Schema;
using System.Xml.Serialization;
namespace PritaNor.Blaise.Meta.Model
{
  public interface ISetExpression : IExpression, IHasFieldInformation
  {
    IExpressionCollection Elements
    {
      get;
    }
  }
}
