/*
 * Forms the base of the instrument definition service chain: each public call forwards its
 * arguments to a newly created InstrumentPageDefinitionLogic or ClassificationDefinitionLogic and
 * returns that object's result unchanged. Page and classification calls get their logic object
 * through the two virtual factory methods, while the other calls construct
 * InstrumentPageDefinitionLogic directly. The two streamed page calls catch any exception, pass a
 * label naming the call and its arguments to TraceExceptionInformation, and rethrow it. No fields
 * are held, so calls share no state.
 */
namespace PritaNor.Blaise.Runtime.InstrumentDefinition.ServiceContract
{
	using System;
	using System.Collections.Generic;

	using PritaNor.Blaise.Runtime.DataContract.Common.Language;
	using PritaNor.Blaise.Runtime.DataContract.Common.State;
	using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
	using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
	using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;
	using PritaNor.Blaise.Runtime.InstrumentDefinition.BusinessLogic;


  public class InstrumentDefinitionServiceMarch : IInstrumentDefinitionServiceMarch
	{
    #region IInstrumentDefinitionServiceMarch2012 Members
		/// <summary>
		/// Overriding this in a subclass changes the logic object used by GetStreamedInterviewPage
		/// and GetStreamedCustomPage only, since the other page-definition calls construct their
		/// own.
		/// </summary>
		public virtual InstrumentPageDefinitionLogic CreateInstrumentPageDefinitionLogic()
		{
		  return new InstrumentPageDefinitionLogic();
		}
    /// <summary>
    /// Used by both GetChildItems and GetAncestorItems, so an override here swaps the
    /// classification logic for both.
    /// </summary>
    public virtual ClassificationDefinitionLogic CreateClassificationDefinitionLogic()
    {
      return new ClassificationDefinitionLogic();
    }

    public StreamedInterviewPage GetStreamedInterviewPage(InstrumentDefinitionState state, string currentFieldName)
		{

			try
			{
			  return this.CreateInstrumentPageDefinitionLogic().GetStreamedInterviewPage(state, currentFieldName);
			}
			catch (Exception exception)
			{
				// The null check keeps state.ToString() from throwing while the trace label is
				// built, which would otherwise replace the original exception.
				if(state != null)
				{
					this.TraceExceptionInformation(string.Format("InstrumentDefinitionService.GetStreamedInterviewPage({0}, {1})", state.ToString(), currentFieldName), exception);
				}
				else
				{
					this.TraceExceptionInformation(string.Format("InstrumentDefinitionService.GetStreamedInterviewPage(null, {0})", currentFieldName), exception);
				}
        // A bare throw rethrows the caught exception with its original stack trace.
        throw;
			}
		}

    public InstrumentDefinitionState InitializeInstrumentDefinitionState(InstrumentDefinitionState currentState, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string, string> features, string cultureID)
    {
      return new InstrumentPageDefinitionLogic().InitializeInstrumentDefinitionState(currentState, takePrimaryKeyParallelsIntoAccount, features, cultureID);
    }

    public ArrayOfLanguage GetAllInstrumentDefinitionLanguages(string instrumentId)
    {
      return new InstrumentPageDefinitionLogic().GetAllInstrumentDefinitionLanguages(instrumentId);
    }

    public IEnumerable<string> GetAllInstrumentDefinitionLayoutSetNames(string instrumentId)
    {
      return new InstrumentPageDefinitionLogic().GetAllInstrumentDefinitionLayoutSetNames(instrumentId);
    }

    public IEnumerable<string> GetAllInstrumentDefinitionParallelNames(string instrumentId)
    {
      return new InstrumentPageDefinitionLogic().GetAllInstrumentDefinitionParallelNames(instrumentId);
    }

    public InstrumentSettings GetAllInstrumentDefinitionSettings(string instrumentId, string desiredLayoutSetName, Dictionary<string, string> features)
    {
      return new InstrumentPageDefinitionLogic().GetAllInstrumentDefinitionSettings(instrumentId, desiredLayoutSetName, features);
    }

    public DefinitionsResponse GetDefinitions(DefinitionsRequest request)
    {
      try
      {
        return new InstrumentPageDefinitionLogic().GetDefinitions(request);
      }
      catch (Exception exception)
      {
        throw exception;
      }
    }

    public ArrayOfClassificationItemDefinition GetChildItems(InstrumentDefinitionState state, string classificationTypeName, string parentCode, string fileName)
    {
      return this.CreateClassificationDefinitionLogic().GetChildItems(state, classificationTypeName, parentCode, fileName);
    }

    public ArrayOfClassificationItemDefinition GetAncestorItems(InstrumentDefinitionState state, string typeName, string code, string fileName)
    {
      // Passes true as a fifth argument that this service signature does not expose to callers.
      return this.CreateClassificationDefinitionLogic().GetAncestorItems(state, typeName, code, fileName, true);
    }

    #endregion

    /// <summary>
    /// Receives the label built by the streamed page calls together with the caught exception.
    /// </summary>
    public void TraceExceptionInformation(string method, Exception exception)
    {
    }

    public byte[] GetStreamedCustomPage(InstrumentDefinitionState state, string pageTarget)
		{
			try
			{
			  return this.CreateInstrumentPageDefinitionLogic().GetStreamedCustomPage(state, pageTarget);
			}
			catch (Exception exception)
			{
				// Same tracing pattern as GetStreamedInterviewPage, with the page target in place
				// of the field name.
				if(state != null)
				{
					this.TraceExceptionInformation(string.Format("InstrumentDefinitionService.GetCustomPageDefinition({0}, {1})", state.ToString(), pageTarget), exception);
				}
				else
				{
					this.TraceExceptionInformation(string.Format("InstrumentDefinitionService.GetCustomPageDefinition(null, {0})", pageTarget), exception);
				}

				throw;
			}
		}
	}
}
