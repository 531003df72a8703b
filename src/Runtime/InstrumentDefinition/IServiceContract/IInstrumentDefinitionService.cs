/*
 * A chain of WCF service contracts, each extending the one below it, so the outermost interface
 * exposes every operation of the whole chain. Every level keeps the same contract Name but has its
 * own Namespace, and WCF builds an inherited operation's default action from the contract that
 * declares it, so an operation keeps its action when newer levels are stacked on top. A changed
 * request, response or parameter list appears as a new numbered operation (GetDefinitions2 to 4,
 * InitializeInstrumentDefinitionState2 and 3) beside the old one rather than as a changed
 * signature.
 */
using System.Collections.Generic;
using System.ServiceModel;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.Common.Language;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;

namespace PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract
{
    /// <summary>
    /// The instrument definition service, current version: adds the streamed error page.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/instrumentdefinition/2016/06", Name = "IInstrumentDefinitionService")]
    public interface IInstrumentDefinitionService : IInstrumentDefinitionServiceNovember2015
    {
        /// <summary>
        /// Answers with raw bytes rather than a data contract, as GetStreamedCustomPage does
        /// further down the chain; the state argument is passed the same way as to the other page
        /// operations.
        /// </summary>
        [OperationContract]
        byte[] GetStreamedErrorPage(InstrumentDefinitionState state, string errorName);
    }

    /// <summary>
    /// November 2015: definitions for a DefinitionsRequest3.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/instrumentdefinition/2015/11", Name = "IInstrumentDefinitionService")]
    public interface IInstrumentDefinitionServiceNovember2015 : IInstrumentDefinitionServiceJune2015
    {
        /// <summary>
        /// Differs from GetDefinitions3 only in its request type; both answer with
        /// DefinitionsResponse3.
        /// </summary>
        [OperationContract]
        DefinitionsResponse3 GetDefinitions4(DefinitionsRequest3 request);
    }

    /// <summary>
    /// June 2015: state initialisation with a style name.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/instrumentdefinition/2015/06", Name = "IInstrumentDefinitionService")]
    public interface IInstrumentDefinitionServiceJune2015 : IInstrumentDefinitionServiceJune2014
    {
        /// <summary>
        /// The same parameters as InitializeInstrumentDefinitionState2 with a trailing styleName,
        /// and the same InitStateResponse reply.
        /// </summary>
        [OperationContract]
        InitStateResponse InitializeInstrumentDefinitionState3(InstrumentDefinitionState state, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string, string> features, string cultureID, string styleName);
    }

    /// <summary>
    /// June 2014: definitions with DefinitionsResponse3, state initialisation that answers with an
    /// InitStateResponse, and the streamed datamodel and meta entity of an instrument.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/instrumentdefinition/2014/06", Name = "IInstrumentDefinitionService")]
    public interface IInstrumentDefinitionServiceJune2014 : IInstrumentDefinitionServiceSeptember2013
    {
        /// <summary>
        /// Takes the same DefinitionsRequest2 as GetDefinitions2 but answers with the newer
        /// DefinitionsResponse3.
        /// </summary>
        [OperationContract]
        DefinitionsResponse3 GetDefinitions3(DefinitionsRequest2 request);

        /// <summary>
        /// Its parameters match InitializeInstrumentDefinitionState exactly; only the reply
        /// changes, from the state itself to an InitStateResponse.
        /// </summary>
        [OperationContract]
        InitStateResponse InitializeInstrumentDefinitionState2(InstrumentDefinitionState state, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string, string> features, string cultureID);

        /// <summary>
        /// The instrument is named by a Guid plus a serverpark here, whereas the lookups in the
        /// base contract take the instrument id as a string.
        /// </summary>
        [OperationContract]
        StreamedMetaEntity GetStreamedDatamodel(System.Guid instrumentId, string serverpark);

        /// <summary>
        /// Returns the same StreamedMetaEntity type as GetStreamedDatamodel; the extra
        /// localFileName argument picks which entity of the instrument is sent.
        /// </summary>
        [OperationContract]
        StreamedMetaEntity GetStreamedMetaEntity(System.Guid instrumentId, string serverpark, string localFileName);
    }

    /// <summary>
    /// September 2013: definitions for a DefinitionsRequest2.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/instrumentdefinition/2013/09", Name = "IInstrumentDefinitionService")]
    public interface IInstrumentDefinitionServiceSeptember2013 : IInstrumentDefinitionServiceMarch
    {
        /// <summary>
        /// Introduces DefinitionsRequest2 and its own DefinitionsResponse2; later levels reuse this
        /// request type.
        /// </summary>
        [OperationContract]
        DefinitionsResponse2 GetDefinitions2(DefinitionsRequest2 request);
    }

    /// <summary>
    /// March: the streamed interview and custom pages of an instrument, its state, languages,
    /// layout sets, parallels, settings and definitions, and classification items.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/instrumentdefinition/2013/03", Name = "IInstrumentDefinitionService")]
    public interface IInstrumentDefinitionServiceMarch
    {
        /// <summary>
        /// The base of the chain, with no parent contract; every newer level inherits these
        /// operations unchanged.
        /// </summary>
        [OperationContract]
        StreamedInterviewPage GetStreamedInterviewPage(InstrumentDefinitionState state, string currentFieldName);

        [OperationContract]
        byte[] GetStreamedCustomPage(InstrumentDefinitionState state, string pageTarget);

        /// <summary>
        /// Takes a state and answers with a state; the later numbered forms keep this parameter
        /// list but wrap the reply.
        /// </summary>
        [OperationContract]
        InstrumentDefinitionState InitializeInstrumentDefinitionState(InstrumentDefinitionState state, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string, string> features, string cultureID);

        [OperationContract]
        ArrayOfLanguage GetAllInstrumentDefinitionLanguages(string instrumentId);

        [OperationContract]
        IEnumerable<string> GetAllInstrumentDefinitionLayoutSetNames(string instrumentId);

        [OperationContract]
        IEnumerable<string> GetAllInstrumentDefinitionParallelNames(string instrumentId);

        [OperationContract]
        DefinitionsResponse GetDefinitions(DefinitionsRequest request);

        /// <summary>
        /// GetChildItems and GetAncestorItems take the same arguments and return the same type; one
        /// starts from parentCode, the other from code.
        /// </summary>
        [OperationContract]
        ArrayOfClassificationItemDefinition GetChildItems(InstrumentDefinitionState state, string typeName, string parentCode, string fileName);

        [OperationContract]
        ArrayOfClassificationItemDefinition GetAncestorItems(InstrumentDefinitionState state, string typeName, string code, string fileName);

        /// <summary>
        /// The features dictionary has the same type as the one passed to the state initialisation
        /// operations.
        /// </summary>
        [OperationContract]
        InstrumentSettings GetAllInstrumentDefinitionSettings(string instrumentId, string desiredLayoutSetName, Dictionary<string, string> features);
    }
}
