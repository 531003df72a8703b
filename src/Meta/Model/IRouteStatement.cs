/*
 * Route statement made of a method, a main field, a return field, parameter values, lookup key
 * assignments and a flag for an explicit ask.
 */
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Shared.Collections;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IRouteStatement : IStatement
  {
    /// <summary>
    /// Takes a RouteMethod value: Ask, Show, Keep, Classify or Lookup.
    /// </summary>
    RouteMethod Method
    {
      get;
      set;
    }
    ILocalNameExpression MainField
    {
      get;
      set;
    }
    IAtomicNameExpression ReturnField
    {
      get;
      set;
    }
    IExpressionCollection ParameterValues
    {
      get;
    }
    IKeyAssignmentCollection LookupKeyAssignments
    {
      get;
    }
    bool IsExplicitAsk
    {
      get;
      set;
    }
  }
}
