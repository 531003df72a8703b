/*
 * Extends the September2013 service with a third definitions call, a second state initializer and
 * two streamed meta-entity calls. Each one forwards its arguments to a newly created
 * InstrumentPageDefinitionLogic, so no state is held between calls.
 */
namespace PritaNor.Blaise.Runtime.InstrumentDefinition.ServiceContract
{
  using System;

  using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
  using PritaNor.Blaise.Runtime.DataContract.Common.State;
  using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
  using PritaNor.Blaise.Runtime.InstrumentDefinition.BusinessLogic;
  using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;

  public class InstrumentDefinitionServiceJune2014 : InstrumentDefinitionServiceSeptember2013, IInstrumentDefinitionServiceJune2014
  {
    public DefinitionsResponse3 GetDefinitions3(DefinitionsRequest2 request)
    {
      try
      {
        return new InstrumentPageDefinitionLogic().GetDefinitions3(request);
      }
      catch (Exception exception)
      {
        throw exception;
      }
    }

    /// <summary>
    /// Returns an InitStateResponse rather than the bare state returned by the initializer
    /// inherited from InstrumentDefinitionServiceMarch.
    /// </summary>
    public InitStateResponse InitializeInstrumentDefinitionState2(InstrumentDefinitionState state, bool takePrimaryKeyParallelsIntoAccount, System.Collections.Generic.Dictionary<string, string> features, string cultureID)
    {
      return new InstrumentPageDefinitionLogic().InitializeInstrumentDefinitionState2(state, takePrimaryKeyParallelsIntoAccount, features, cultureID);
    }

    /// <summary>
    /// Calls the same logic method as GetStreamedMetaEntity below, with null in place of a local
    /// file name.
    /// </summary>
    public StreamedMetaEntity GetStreamedDatamodel(Guid instrumentId, string serverpark)
    {
      return new InstrumentPageDefinitionLogic().GetStreamedMetaEntity(instrumentId, null);
    }

    public StreamedMetaEntity GetStreamedMetaEntity(Guid instrumentId, string serverpark, string localFileName)
    {
      return new InstrumentPageDefinitionLogic().GetStreamedMetaEntity(instrumentId, localFileName);
    }
  }
}
