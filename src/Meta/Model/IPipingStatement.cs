/*
 * Statement made of two actions: a route statement first, then any statement second.
 */
using PritaNor.Blaise.Meta.Identification;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IPipingStatement : IStatement
  {
    IRouteStatement FirstAction
    {
      get;
      set;
    }
    IStatement SecondAction
    {
      get;
      set;
    }
  }
}
