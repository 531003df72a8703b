/*
 * Defines WCF service contracts for a data service and a management service, each built as a chain
 * of interfaces where every later interface inherits the previous one and adds operations. A class
 * implementing the last interface of a chain must implement every operation in that chain, and a
 * channel typed with that interface can call all of them. Each link has its own ServiceContract
 * namespace, so an operation's default action name keeps the namespace of the interface that
 * declares it. Requests arrive as action objects from the data contract namespaces, and all but
 * one operation answer with a response object.
 */
using System.ServiceModel;

using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;

namespace PritaNor.Blaise.Runtime.Cati.IServiceContract
{
    /// <summary>
    /// Name is set explicitly, so the contract is published as ICatiDataService whatever the
    /// interface is called; within this chain only the namespace tells the links apart.
    /// </summary>
    [ServiceContract(Namespace = "http://www.blaise.com/cati/2015/11", Name = "ICatiDataService")]
    public interface ICatiDataService2015
    {
        [OperationContract]
        ActionResponse GetActionResponse(ActionResponseAction action);

        /// <summary>
        /// Takes no action object; ICatiManagementService2015 declares an operation with the same
        /// name, and because the two are separate contracts the names do not clash.
        /// </summary>
        [OperationContract]
        VersionResponse GetVersionResponse();
    }

    [ServiceContract(Namespace = "http://www.blaise.com/cati/2016/03", Name = "ICatiDataService")]
    public interface ICatiDataService201603 : ICatiDataService2015
    {
        /// <summary>
        /// Operation names must be unique across a contract and all the contracts it inherits,
        /// since WCF rejects overloaded names without an explicit Name, so this new request and
        /// response pair gets a suffixed method name instead of overloading GetActionResponse.
        /// </summary>
        [OperationContract]
        ActionResponse201603 GetActionResponse201603(ActionResponseAction201603 action);
    }

    [ServiceContract(Namespace = "http://www.blaise.com/cati/2016/06", Name = "ICatiDataService")]
    public interface ICatiDataService : ICatiDataService201603
    {
        [OperationContract]
        ActionResponse201606 GetActionResponse201606(ActionResponseAction201606 action);

        /// <summary>
        /// IsOneWay means no reply message is sent: the method must stay void, the caller does not
        /// wait for the service to process the action, and exceptions thrown by the service do not
        /// reach the caller.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SendVoidResponse201606(VoidResponseAction201606 action);
    }


    [ServiceContract(Namespace = "http://www.blaise.com/cati/2015/11", Name = "ICatiManagementService")]
    public interface ICatiManagementService2015
    {
        [OperationContract]
        VoidResponse GetVoidResponse(VoidResponseAction action);

        [OperationContract]
        StreamResponse GetStreamResponse(StreamResponseAction action);

        [OperationContract]
        SummaryResponse GetSummaryResponse(SummaryResponseAction action);

        [OperationContract]
        CatiSpecificationResponse GetCatiSpecificationResponse(CatiSpecificationResponseAction action);

        [OperationContract]
        VersionResponse GetVersionResponse();
    }

    [ServiceContract(Namespace = "http://www.blaise.com/cati/2016/03", Name = "ICatiManagementService")]
    public interface ICatiManagementService201603 : ICatiManagementService2015
    {
        /// <summary>
        /// Takes VoidResponseAction2 rather than VoidResponseAction, so it is a separate operation
        /// from GetVoidResponse with its own name.
        /// </summary>
        [OperationContract]
        VoidResponse GetVoidResponse201603(VoidResponseAction2 action);

        [OperationContract]
        QueryResponse GetQueryResponse(QueryResponseAction action);

        [OperationContract]
        StringResponse GetStringResponse(StringResponseAction action);

        [OperationContract]
        CatiSpecificationResponse201603 GetCatiSpecificationResponse201603(CatiSpecificationResponseAction201603 action);

        /// <summary>
        /// SummaryResponseAction is accepted here, by GetSummaryResponse and by
        /// GetSummaryResponse201606; the operation called decides which response type comes back,
        /// so one request object can be sent to any of the three.
        /// </summary>
        [OperationContract]
        SummaryResponse201603 GetSummaryResponse201603(SummaryResponseAction action);
    }

    /// <summary>
    /// Extends the whole management chain, so an implementation must also supply every operation of
    /// ICatiManagementService201603 and ICatiManagementService2015.
    /// </summary>
    [ServiceContract(Namespace = "http://www.blaise.com/cati/2016/06", Name = "ICatiDataService")]
    public interface ICatiManagementService : ICatiManagementService201603
    {
        [OperationContract]
        CatiSpecificationResponse201606 GetCatiSpecificationResponse201606(CatiSpecificationResponseAction action);

        [OperationContract]
        QueryResponse201606 GetQueryResponse201606(QueryResponseAction action);

        [OperationContract]
        CatiFieldDataResponse GetCatiFieldDataResponse(CatiFieldDataResponseAction action);

        [OperationContract]
        SummaryResponse201606 GetSummaryResponse201606(SummaryResponseAction action);

        [OperationContract]
        VoidResponse CreateDaybatch201606(CreateDaybatchAction201606 action);

        /// <summary>
        /// RevokeCase201606 and MakeSuperAppointment201606 accept the same
        /// SetFormStatusAction201606, so the request type alone does not tell them apart; the
        /// operation called does.
        /// </summary>
        [OperationContract]
        VoidResponse RevokeCase201606(SetFormStatusAction201606 action);

        [OperationContract]
        VoidResponse MakeSuperAppointment201606(SetFormStatusAction201606 action);

        [OperationContract]
        VoidResponse AddDaybatchRecord201606(AddDaybatchRecordAction201606 action);

        [OperationContract]
        VoidResponse RemoveFromDaybatch201606(RemoveFromDaybatchAction201606 action);

        [OperationContract]
        VoidResponse SetDialedNumber201606(SetDialedNumberAction201606 action);

        [OperationContract]
        VoidResponse UpdateDaybatchEntry201606(UpdateDaybatchEntryAction action);

        [OperationContract]
        VoidResponse SetCatiGeneralParameters201606(SetCatiSpecificationGeneralParametersAction action);

        [OperationContract]
        VoidResponse SetCatiAppointmentParameters201606(SetCatiSpecificationAppointmentParametersAction action);

        [OperationContract]
        VoidResponse SetCatiDaybatchParameters201606(SetCatiSpecificationDaybatchParametersAction action);

        [OperationContract]
        VoidResponse SetCatiSchedulerParameters201606(SetCatiSpecificationSchedulerParametersAction action);

        [OperationContract]
        VoidResponse SetCatiSelectFieldSettings201606(SetCatiSpecificationSelectFieldSettingsAction action);

        [OperationContract]
        VoidResponse SetCatiSortFieldSettings201606(SetCatiSpecificationSortFieldSettingsAction action);

        [OperationContract]
        VoidResponse SetCatiFieldSelection201606(SetCatiSpecificationFieldSelectionAction action);

        [OperationContract]
        VoidResponse SetCatiSurveyDaySettings201606(SetCatiSpecificationSurveyDaySettingsAction action);

        [OperationContract]
        VoidResponse SetCatiTimeSliceSets201606(SetCatiSpecificationTimeSliceSetsAction action);

        [OperationContract]
        VoidResponse SetCatiTimeZoneSettings201606(SetCatiSpecificationTimeZoneSettingsAction action);

        [OperationContract]
        VoidResponse SetCatiTreatments201606(SetCatiSpecificationTreatmentsAction action);

        [OperationContract]
        VoidResponse BackupInstrumentData(BackupInstrumentDataAction action);

        [OperationContract]
        VoidResponse ClearInstrumentData(ClearInstrumentDataAction action);

        /// <summary>
        /// These five query operations all return QueryResponse201606 but each takes its own action
        /// type.
        /// </summary>
        [OperationContract]
        QueryResponse201606 GetSelectCaseInfoQueryResponse201606(SelectCaseInfoQueryResponseAction201606 action);

        [OperationContract]
        QueryResponse201606 GetSelectDaybatchQueryResponse201606(SelectDaybatchQueryResponseAction201606 action);

        [OperationContract]
        QueryResponse201606 GetSelectDaybatchMetaQueryResponse201606(SelectDaybatchMetaQueryResponseAction201606 action);

        [OperationContract]
        QueryResponse201606 GetSelectDialHistoryQueryResponse201606(SelectDialHistoryQueryResponseAction201606 action);

        [OperationContract]
        QueryResponse201606 GetSelectEventsQueryResponse201606(SelectEventsQueryResponseAction201606 action);
    }
}
