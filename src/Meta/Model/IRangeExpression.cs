/*
 * Range expression with settable minimum and maximum expressions, which also supplies field
 * information.
 */
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IRangeExpression : IExpression, IHasFieldInformation
  {
    IExpression MinValue
    {
      get;
      set;
    }
    IExpression MaxValue
    {
      get;
      set;
    }
  }
}
