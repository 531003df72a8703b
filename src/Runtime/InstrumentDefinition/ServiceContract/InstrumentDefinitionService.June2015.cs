/*
 * Adds a third state initializer to the inherited service chain. It differs from
 * InitializeInstrumentDefinitionState2 only by a style name, which is forwarded with the other
 * arguments to a new InstrumentPageDefinitionLogic.
 */
namespace PritaNor.Blaise.Runtime.InstrumentDefinition.ServiceContract
{
  using System.Collections.Generic;

  using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
  using PritaNor.Blaise.Runtime.DataContract.Common.State;
  using PritaNor.Blaise.Runtime.InstrumentDefinition.BusinessLogic;
  using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;

  public class InstrumentDefinitionServiceJune2015 : InstrumentDefinitionServiceJune2014, IInstrumentDefinitionServiceJune2015
  {
    #region IInstrumentDefinitionServiceJune2015 Members

    /// <summary>
    /// All five arguments pass through unchanged, and any exception from the logic reaches the
    /// caller.
    /// </summary>
    public InitStateResponse InitializeInstrumentDefinitionState3(InstrumentDefinitionState state, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string, string> features, string cultureID, string styleName)
    {
      return new InstrumentPageDefinitionLogic().InitializeInstrumentDefinitionState3(state, takePrimaryKeyParallelsIntoAccount, features, cultureID, styleName);
    }

    #endregion

  }
}
