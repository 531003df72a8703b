/*
 * Statement that calls a procedure through a settable expression, exposing the procedure field
 * name and the called definition.
 */
namespace PritaNor.Blaise.Meta.Model
{
  public interface IProcedureCallStatement : IStatement
  {
    IExpression Expression
    {
      get;
      set;
    }
    string ProcedureFieldName
    {
      get;
    }
    IProcedureDefinition CalledProcedure
    {
      get;
    }
  }
}
