/*
 * Top of the service chain: inherits every call from the November2015 layer and adds
 * GetStreamedErrorPage, which forwards the state and error name to a new
 * InstrumentPageDefinitionLogic and returns the page bytes it produces.
 */
namespace PritaNor.Blaise.Runtime.InstrumentDefinition.ServiceContract
{
  using PritaNor.Blaise.Runtime.DataContract.Common.State;
  using PritaNor.Blaise.Runtime.InstrumentDefinition.BusinessLogic;
  using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;
  using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;

  public class InstrumentDefinitionService : InstrumentDefinitionServiceNovember2015, IInstrumentDefinitionService
  {
    #region IInstrumentDefinitionService Members

    public byte[] GetStreamedErrorPage(InstrumentDefinitionState state, string errorName)
    {
      return new InstrumentPageDefinitionLogic().GetStreamedErrorPage(state, errorName);
    }

    #endregion
  }
}
