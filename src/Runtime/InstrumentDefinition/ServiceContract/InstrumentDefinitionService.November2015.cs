/*
 * Adds GetDefinitions4, which takes the newer DefinitionsRequest3 yet returns the same
 * DefinitionsResponse3 type as GetDefinitions3, forwarding the request to a new
 * InstrumentPageDefinitionLogic.
 */
namespace PritaNor.Blaise.Runtime.InstrumentDefinition.ServiceContract
{
  using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
  using PritaNor.Blaise.Runtime.InstrumentDefinition.BusinessLogic;
  using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;

  public class InstrumentDefinitionServiceNovember2015 : InstrumentDefinitionServiceJune2015, IInstrumentDefinitionServiceNovember2015
  {
    #region IInstrumentDefinitionServiceNovember2015 Members

    /// <summary>
    /// Exceptions propagate to the caller without tracing.
    /// </summary>
    public DefinitionsResponse3 GetDefinitions4(DefinitionsRequest3 request)
    {
      return new InstrumentPageDefinitionLogic().GetDefinitions4(request);
    }
    #endregion
  }
}
