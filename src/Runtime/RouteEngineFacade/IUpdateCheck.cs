/*
 * Internal contract exposing a check's name and its check value.
 */
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
  internal interface IUpdateCheck
  {
    string Name{get;}
    ICheckValue Value{get;}
  }
}
