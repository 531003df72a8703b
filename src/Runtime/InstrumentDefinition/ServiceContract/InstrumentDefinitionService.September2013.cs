/*
 * Inserts GetDefinitions2 between the March base service and the June2014 layer, forwarding a
 * DefinitionsRequest2 to a new InstrumentPageDefinitionLogic and returning its
 * DefinitionsResponse2.
 */
namespace PritaNor.Blaise.Runtime.InstrumentDefinition.ServiceContract
{
  using System;

  using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
  using PritaNor.Blaise.Runtime.InstrumentDefinition.BusinessLogic;
  using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;

  public class InstrumentDefinitionServiceSeptember2013 : InstrumentDefinitionServiceMarch, IInstrumentDefinitionServiceSeptember2013
  {
    public DefinitionsResponse2 GetDefinitions2(DefinitionsRequest2 request)
    {
      // The catch block rethrows without calling TraceExceptionInformation.
      try
      {
        return new InstrumentPageDefinitionLogic().GetDefinitions2(request);
      }
      catch (Exception exception)
      {
        throw exception;
      }
    }
  }
}
