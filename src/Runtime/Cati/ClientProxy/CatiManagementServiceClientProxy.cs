namespace PritaNor.Blaise.Runtime.Cati.ClientProxy
{

    using System;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.ServiceModel.Description;
    using PritaNor.Blaise.Runtime.Cati.IServiceContract;
    using PritaNor.Blaise.Runtime.DataContract.Cati;
    using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;
    using PritaNor.Blaise.Security;
    using PritaNor.Blaise.Security.ClientProxy;
    using PritaNor.Blaise.Security.ClientHelper;
    using PritaNor.Blaise.Security.Shared;
    using PritaNor.Blaise.Shared.ServiceModelEx;

    /// <summary>
    /// Implements a client proxy for CATI Management service.
    /// </summary>
    public class CatiManagementServiceClientProxy : ServerParkTokenClientProxy,
        ICatiManagementService, ICatiManagementService201603, ICatiManagementService2015
    {

        #region constructor/factory

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        /// <param name="serverPark">The Blaise server park name for which the CATI management service is hosted.</param>
        /// <param name="tokens">The authentication tokens to be used for authenticating with the service.</param>
        public CatiManagementServiceClientProxy(string serverPark, BlaiseTokens tokens)
            : base(serverPark, "CATI", Blaise.Constants.ServiceNames.CatiManagementAddress, true, tokens, false)
        {
        }

        /// <summary>
        /// Creates a new proxy object using common configuration settings.
        /// </summary>
        private CatiManagementServiceClient CreateProxy()
        {
            // Every public call builds its own client here, so no client or channel is shared
            // between calls or threads. Each client carries only the settings read from this proxy
            // at the moment it is created.
            CatiManagementServiceClient proxy = new CatiManagementServiceClient(Binding, ServerName, Port);

            // Add endpoint behavior examining and including configured values in calls.
            BlaiseClientEndpointBehavior clientBehavior = new BlaiseClientEndpointBehavior(this);
            // The Behaviors collection is read through reflection instead of a typed property. A
            // rename of that property, or a type other than Collection<IEndpointBehavior>,
            // therefore shows up only at run time, as a null reference or an invalid cast, and not
            // at build time.
            Collection<IEndpointBehavior> behaviors = (Collection<IEndpointBehavior>)
                proxy.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(proxy.Endpoint);
            // The behavior has to be in the collection before the client makes its first call. WCF
            // applies endpoint behaviors when the channel opens, so adding one after a call has no
            // effect on that client.
            behaviors.Add(clientBehavior);

            // The caller owns the returned client. Every method here passes it straight to
            // ClientCommunicationAction.Using and never touches it again afterwards.
            return proxy;
        }

        #endregion constructor/factory

        #region TokenClientProxy members

        /// <summary>
        /// Gets the port kind of this token service client proxy.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            // This proxy reports the shared port kind. The base class uses that value when it
            // resolves the service configuration, so changing it changes which port the CATI
            // client talks to.
            return ServicePortKind.Management;
        }

        #endregion TokenClientProxy members

        #region ICatiManagementService

        /// <summary>
        /// Gets a void response for a given request.
        /// </summary>
        /// <remarks>
        /// This method is not as much of importance as for the Interview Management service. 
        /// It was created mostly for the sake of having some response.
        /// </remarks>
        /// <param name="action">A request action to get a response for.</param>
        /// <returns>
        /// The void response.
        /// </returns>
        public VoidResponse GetVoidResponse(VoidResponseAction action)
        {
            // A fresh client is created for this single call. The same create, call and return
            // sequence repeats in every method below, and changes to it should be kept the same
            // across all of them.
            CatiManagementServiceClient client = CreateProxy();

            // The response is captured by the lambda. The method returns whatever the lambda
            // assigned, which stays null if the delegate never ran to its assignment.
            VoidResponse result = null;
            // RefreshTokenAction() is evaluated on every call, so each request gets its own
            // refresh delegate built from the current tokens, not one captured at construction.
            ClientCommunicationAction.Using(client, c => result = c.GetVoidResponse(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a void response for a given request (updated for Build 2016.03).
        /// </summary>
        /// <remarks>
        /// This method is not as much of importance as for the Interview Management service. 
        /// It was created mostly for the sake of having some response.
        /// </remarks>
        /// <param name="action">A request action to get a response for.</param>
        /// <returns>
        /// The void response.
        /// </returns>
        public VoidResponse GetVoidResponse201603(VoidResponseAction2 action)
        {
            // This is the 2016.03 variant. It takes VoidResponseAction2, where GetVoidResponse
            // takes VoidResponseAction, so the two cannot be swapped without changing the argument
            // type.
            CatiManagementServiceClient client = CreateProxy();

            VoidResponse result = null;
            // The wire operation name carries the 201603 suffix. Calling the unsuffixed operation
            // here would send the request to the older contract.
            ClientCommunicationAction.Using(client, c => result = c.GetVoidResponse201603(action), RefreshTokenAction());
            return result;            
        }

        /// <summary>
        /// Gets a query response (for any database table) corresponding to a given request action.
        /// </summary>
        /// <param name="action">A database query action for which query response is requested.</param>
        /// <returns>A query response for the given query action.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public QueryResponse GetQueryResponse(QueryResponseAction action)
        {
            CatiManagementServiceClient client = CreateProxy();

            QueryResponse result = null;
            // The result has the older QueryResponse shape. Use GetQueryResponse201606 when the
            // 2016.06 response type is needed for the same action.
            ClientCommunicationAction.Using(client, c => result = c.GetQueryResponse(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a query response (for any database table) corresponding to a given request action (Build 20160.6).
        /// </summary>
        /// <param name="action">A database query action for which query response is requested.</param>
        /// <returns>A query response for the given query action.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public QueryResponse201606 GetQueryResponse201606(QueryResponseAction action)
        {
            CatiManagementServiceClient client = CreateProxy();

            QueryResponse201606 result = null;
            // This takes the same QueryResponseAction as GetQueryResponse but returns
            // QueryResponse201606. Only the response contract differs between the two.
            ClientCommunicationAction.Using(client, c => result = c.GetQueryResponse201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a string result response for a given request.
        /// </summary>
        /// <param name="action">A request action to get a response for.</param>
        /// <returns>
        /// The string result response.
        /// </returns>
        public StringResponse GetStringResponse(StringResponseAction action)
        {
            CatiManagementServiceClient client = CreateProxy();

            StringResponse result = null;
            // The string response is passed back unchanged. No interpretation of its content
            // happens on the client side.
            ClientCommunicationAction.Using(client, c => result = c.GetStringResponse(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a stream result to a given request. Both command and stream results are covered by the response.
        /// </summary>
        /// <param name="action">A request action to get a response for.</param>
        /// <returns>
        /// The stream result response.
        /// </returns>
        public StreamResponse GetStreamResponse(StreamResponseAction action)
        {
            CatiManagementServiceClient client = CreateProxy();

            StreamResponse result = null;
            // The returned stream response is handed to the caller as is. The client used to
            // obtain it is not kept by this proxy.
            ClientCommunicationAction.Using(client, c => result = c.GetStreamResponse(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a summary response for a given daybatch data request.
        /// </summary>
        /// <param name="action">A daybatch data request action to get a response for.</param>
        /// <returns>
        /// The daybatch data summary response.
        /// </returns>
        public SummaryResponse GetSummaryResponse(SummaryResponseAction action)
        {
            CatiManagementServiceClient client = CreateProxy();

            SummaryResponse result = null;
            // This is the oldest summary contract. The 201603 and 201606 variants take the same
            // SummaryResponseAction and differ only in their response type.
            ClientCommunicationAction.Using(client, c => result = c.GetSummaryResponse(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a summary response for a given daybatch data request (updated for 2016.03).
        /// </summary>
        /// <param name="action">A daybatch data request action to get a response for.</param>
        /// <returns>
        /// The daybatch data summary response.
        /// </returns>
        public SummaryResponse201603 GetSummaryResponse201603(SummaryResponseAction action)
        {
            CatiManagementServiceClient client = CreateProxy();

            SummaryResponse201603 result = null;
            // The action type is identical to GetSummaryResponse. Only the returned
            // SummaryResponse201603 differs.
            ClientCommunicationAction.Using(client, c => result = c.GetSummaryResponse201603(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a summary response for a given daybatch data request (updated for Build 2016.06).
        /// </summary>
        /// <param name="action">A daybatch data request action to get a response for.</param>
        /// <returns>
        /// The daybatch data summary response.
        /// </returns>
        public SummaryResponse201606 GetSummaryResponse201606(SummaryResponseAction action)
        {
            CatiManagementServiceClient client = CreateProxy();

            SummaryResponse201606 result = null;
            // The action type is identical to the other summary calls. This one returns
            // SummaryResponse201606.
            ClientCommunicationAction.Using(client, c => result = c.GetSummaryResponse201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a CATI specification response for a given request (Build 2015).
        /// </summary>
        /// <param name="action">A CATI specification header request action to get a response for.</param>
        /// <returns>
        /// The CATI specification response.
        /// </returns>
        public CatiSpecificationResponse GetCatiSpecificationResponse(CatiSpecificationResponseAction action)
        {
            CatiManagementServiceClient client = CreateProxy();

            CatiSpecificationResponse result = null;
            // This is the 2015 specification contract. It takes CatiSpecificationResponseAction,
            // the same type the 2016.06 variant takes.
            ClientCommunicationAction.Using(client, c => result = c.GetCatiSpecificationResponse(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a CATI specification response for a given request (Build 2016.03).
        /// </summary>
        /// <param name="action">A CATI specification header request action to get a response for.</param>
        /// <returns>
        /// The CATI specification response.
        /// </returns>
        public CatiSpecificationResponse201603 GetCatiSpecificationResponse201603(CatiSpecificationResponseAction201603 action)
        {
            CatiManagementServiceClient client = CreateProxy();

            CatiSpecificationResponse201603 result = null;
            // This is the only specification call that takes
            // CatiSpecificationResponseAction201603. The 2015 and 2016.06 variants both take the
            // plain action type.
            ClientCommunicationAction.Using(client, c => result = c.GetCatiSpecificationResponse201603(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a CATI specification response for a given request (Build 2016.06).
        /// </summary>
        /// <param name="action">A CATI specification header request action to get a response for.</param>
        /// <returns>
        /// The CATI specification response.
        /// </returns>
        public CatiSpecificationResponse201606 GetCatiSpecificationResponse201606(CatiSpecificationResponseAction action)
        {
            CatiManagementServiceClient client = CreateProxy();

            CatiSpecificationResponse201606 result = null;
            // This reuses the unsuffixed action type but returns CatiSpecificationResponse201606.
            ClientCommunicationAction.Using(client, c => result = c.GetCatiSpecificationResponse201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets an assistive CATI response containing captaion and value label texts for a given request.
        /// </summary>
        /// <param name="action">A CATI questionnaire identification request action to get a response for.</param>
        /// <returns>
        /// The CATI field data response.
        /// </returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public CatiFieldDataResponse GetCatiFieldDataResponse(CatiFieldDataResponseAction action)
        {
            CatiManagementServiceClient client = CreateProxy();

            CatiFieldDataResponse result = null;
            // The field data response is returned without any client-side filtering.
            ClientCommunicationAction.Using(client, c => result = c.GetCatiFieldDataResponse(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a Blaise version response.
        /// </summary>
        /// <returns>The version response.</returns>
        public VersionResponse GetVersionResponse()
        {
            // This call takes no action argument, but it still goes through the endpoint behavior
            // and token refresh like every other operation.
            CatiManagementServiceClient client = CreateProxy();

            VersionResponse result = null;
            // VersionHelper.GetServerVersion classifies the response returned here. A null result
            // maps to Unknown there.
            ClientCommunicationAction.Using(client, c => result = c.GetVersionResponse(), RefreshTokenAction());
            return result;
        }

        #endregion ICatiManagementService

        #region ICatiManagementService201603

        /// <summary>
        /// Executes a create daybatch command for CATI Management service (Build 2016.06).
        /// </summary>
        /// <param name="action">A CATI daybatch creation action to be executed by the service.</param>
        /// <returns>Void response.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        /// <remarks>
        /// NOTE: This method is overloaded with respect to the <see cref="ICatiManagementService"/> interface.
        /// It allows the action objects to be flexible enough to allow modification of the composite specification section
        /// details introduced in the 2016.06 build of Blaise. Note that the extended objects are serializable in the
        /// same way as the original objects in <c>2016.03</c> or earlier build of the Blaise.
        /// </remarks>
        public VoidResponse CreateDaybatch201606(CreateDaybatchAction201606 action)
        {
            // The action type carries the 2016.06 composite specification sections. Per the
            // remarks it serializes like the older action types, so an older-shaped payload is
            // still accepted by this operation.
            CatiManagementServiceClient client = CreateProxy();

            VoidResponse result = null;
            // The call goes to the 201606 operation name, which selects the server contract
            // independently of the action type used.
            ClientCommunicationAction.Using(
                client, c => result = c.CreateDaybatch201606(action), RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Executes a revoke case command for CATI Management service (Build 2016.06).
        /// </summary>
        /// <param name="action">A CATI set form status action to be executed by the service.</param>
        /// <returns>Void response.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        /// <remarks>
        /// NOTE: This method is overloaded with respect to the <see cref="ICatiManagementService"/> interface.
        /// It allows the action objects to be flexible enough to allow modification of the composite specification section
        /// details introduced in the 2016.06 build of Blaise. Note that the extended objects are serializable in the
        /// same way as the original objects in <c>2016.03</c> or earlier build of the Blaise.
        /// </remarks>
        public VoidResponse RevokeCase201606(SetFormStatusAction201606 action)
        {
            // Revoke and super appointment both take SetFormStatusAction201606. The operation name
            // alone decides what the server does with the same action object.
            CatiManagementServiceClient client = CreateProxy();

            VoidResponse result = null;
            // Passing this action to MakeSuperAppointment201606 instead would apply a different
            // status change to the same case.
            ClientCommunicationAction.Using(
                client, c => result = c.RevokeCase201606(action), RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Executes a make super appointment command for CATI Management service (Build 2016.06).
        /// </summary>
        /// <param name="action">A CATI set form status action to be executed by the service.</param>
        /// <returns>Void response.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        /// <remarks>
        /// NOTE: This method is overloaded with respect to the <see cref="ICatiManagementService"/> interface.
        /// It allows the action objects to be flexible enough to allow modification of the composite specification section
        /// details introduced in the 2016.06 build of Blaise. Note that the extended objects are serializable in the
        /// same way as the original objects in <c>2016.03</c> or earlier build of the Blaise.
        /// </remarks>
        public VoidResponse MakeSuperAppointment201606(SetFormStatusAction201606 action)
        {
            // This uses the same action type as RevokeCase201606, so check the method name, not
            // the argument, when changing callers.
            CatiManagementServiceClient client = CreateProxy();

            VoidResponse result = null;
            // The operation name selects the super appointment behavior on the server.
            ClientCommunicationAction.Using(
                client, c => result = c.MakeSuperAppointment201606(action), RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Executes an AddDaybatchRecord command for CATI Management service (Build 2016.06).
        /// </summary>
        /// <param name="action">A CATI add case action to be executed by the service.</param>
        /// <returns>Void response.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        /// <remarks>
        /// NOTE: This method is overloaded with respect to the <see cref="ICatiManagementService"/> interface.
        /// It allows the action objects to be flexible enough to allow modification of the composite specification section
        /// details introduced in the 2016.06 build of Blaise. Note that the extended objects are serializable in the
        /// same way as the original objects in <c>2016.03</c> or earlier build of the Blaise.
        /// </remarks>
        public VoidResponse AddDaybatchRecord201606(AddDaybatchRecordAction201606 action)
        {
            // The case to add is described entirely by the action. The proxy adds no defaults of
            // its own.
            CatiManagementServiceClient client = CreateProxy();

            VoidResponse result = null;
            // The call goes to the 201606 operation of AddDaybatchRecord.
            ClientCommunicationAction.Using(
                client, c => result = c.AddDaybatchRecord201606(action), RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Executes a RemoveFromDaybatch command for CATI Management service (Build 2016.06).
        /// </summary>
        /// <param name="action">A CATI remove from daybatch action to be executed by the service.</param>
        /// <returns>Void response.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        /// <remarks>
        /// NOTE: This method is overloaded with respect to the <see cref="ICatiManagementService"/> interface.
        /// It allows the action objects to be flexible enough to allow modification of the composite specification section
        /// details introduced in the 2016.06 build of Blaise. Note that the extended objects are serializable in the
        /// same way as the original objects in <c>2016.03</c> or earlier build of the Blaise.
        /// </remarks>
        public VoidResponse RemoveFromDaybatch201606(RemoveFromDaybatchAction201606 action)
        {
            // The response is a VoidResponse. Whether removal succeeded can only be read from that
            // response's content, not from a return value.
            CatiManagementServiceClient client = CreateProxy();

            VoidResponse result = null;
            // The call goes to the 201606 operation of RemoveFromDaybatch.
            ClientCommunicationAction.Using(
                client, c => result = c.RemoveFromDaybatch201606(action), RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Executes a SetDialedNumber command for CATI Management service (Build 2016.06).
        /// </summary>
        /// <param name="action">A SetDialedNumber action to be executed by the service.</param>
        /// <returns>Void response.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        /// <remarks>
        /// NOTE: This method is overloaded with respect to the <see cref="ICatiManagementService"/> interface.
        /// It allows the action objects to be flexible enough to allow modification of the composite specification section
        /// details introduced in the 2016.06 build of Blaise. Note that the extended objects are serializable in the
        /// same way as the original objects in <c>2016.03</c> or earlier build of the Blaise.
        /// </remarks>
        public VoidResponse SetDialedNumber201606(SetDialedNumberAction201606 action)
        {
            // The dialed number travels inside the action object. No validation happens here.
            CatiManagementServiceClient client = CreateProxy();

            VoidResponse result = null;
            // The call goes to the 201606 operation of SetDialedNumber.
            ClientCommunicationAction.Using(
                client, c => result = c.SetDialedNumber201606(action), RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Executes an UpdateDaybatchEntry command for CATI Management service (Build 2016.06).
        /// </summary>
        /// <param name="action">An UpdateDaybatchEntry action to be applied by the service.</param>
        /// <returns>Void response.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public VoidResponse UpdateDaybatchEntry201606(UpdateDaybatchEntryAction action)
        {
            // Unlike the other 201606 commands, this takes UpdateDaybatchEntryAction, which has no
            // 201606 suffix.
            CatiManagementServiceClient client = CreateProxy();

            VoidResponse result = null;

            // The call goes to the 201606 operation name even though the action type is the
            // unsuffixed one.
            ClientCommunicationAction.Using(
                client, c => result = c.UpdateDaybatchEntry201606(action), RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Sets general parameters of a CATI specification (Build 2016.06).
        /// </summary>
        /// <param name="action">Request action with general parameter.</param>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public VoidResponse SetCatiGeneralParameters201606(SetCatiSpecificationGeneralParametersAction action)
        {
            // Each of the following setters writes one section of a CATI specification. They share
            // this same create, call and return pattern and the same 201606 operation suffix.
            var client = this.CreateProxy();

            VoidResponse result = null;
            // The general parameters section is sent alone. Other sections stay as they are unless
            // their own setter is called.
            ClientCommunicationAction.Using(client, c => result = c.SetCatiGeneralParameters201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Sets appoitent parameters of a CATI specification (Build 2016.06).
        /// </summary>
        /// <param name="action">Request action with appointment parameter.</param>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public VoidResponse SetCatiAppointmentParameters201606(SetCatiSpecificationAppointmentParametersAction action)
        {
            var client = this.CreateProxy();

            VoidResponse result = null;
            // Only the appointment parameters section is sent by this call.
            ClientCommunicationAction.Using(client, c => result = c.SetCatiAppointmentParameters201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Sets daybatch parameters of a CATI specification (Build 2016.06).
        /// </summary>
        /// <param name="action">Request action with daybatch parameters.</param>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public VoidResponse SetCatiDaybatchParameters201606(SetCatiSpecificationDaybatchParametersAction action)
        {
            var client = this.CreateProxy();

            VoidResponse result = null;
            // Only the daybatch parameters section is sent by this call.
            ClientCommunicationAction.Using(client, c => result = c.SetCatiDaybatchParameters201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Sets scheduler parameters of a CATI specification (Build 2016.06).
        /// </summary>
        /// <param name="action">Request action with scheduler parameter.</param>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public VoidResponse SetCatiSchedulerParameters201606(SetCatiSpecificationSchedulerParametersAction action)
        {
            var client = this.CreateProxy();

            VoidResponse result = null;
            // Only the scheduler parameters section is sent by this call.
            ClientCommunicationAction.Using(client, c => result = c.SetCatiSchedulerParameters201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Sets select-field settings of a CATI specification (Build 2016.06).
        /// </summary>
        /// <param name="action">Request action with select-field parameter.</param>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public VoidResponse SetCatiSelectFieldSettings201606(SetCatiSpecificationSelectFieldSettingsAction action)
        {
            var client = this.CreateProxy();

            VoidResponse result = null;
            // Only the select-field settings are sent by this call.
            ClientCommunicationAction.Using(client, c => result = c.SetCatiSelectFieldSettings201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Sets sort-field settings of a CATI specification (Build 2016.06).
        /// </summary>
        /// <param name="action">Request action with sort-field parameter.</param>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public VoidResponse SetCatiSortFieldSettings201606(SetCatiSpecificationSortFieldSettingsAction action)
        {
            var client = this.CreateProxy();

            VoidResponse result = null;
            // Only the sort-field settings are sent by this call.
            ClientCommunicationAction.Using(client, c => result = c.SetCatiSortFieldSettings201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Sets field-selection list of a CATI specification (Build 2016.06).
        /// </summary>
        /// <param name="action">Request action with field-selection parameter.</param>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public VoidResponse SetCatiFieldSelection201606(SetCatiSpecificationFieldSelectionAction action)
        {
            var client = this.CreateProxy();

            VoidResponse result = null;
            // Only the field-selection list is sent by this call.
            ClientCommunicationAction.Using(client, c => result = c.SetCatiFieldSelection201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Sets survey day settings of a CATI specification (Build 2016.06).
        /// </summary>
        /// <param name="action">Request action with survey day setting.</param>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public VoidResponse SetCatiSurveyDaySettings201606(SetCatiSpecificationSurveyDaySettingsAction action)
        {
            var client = this.CreateProxy();

            VoidResponse result = null;
            // Only the survey day settings are sent by this call.
            ClientCommunicationAction.Using(client, c => result = c.SetCatiSurveyDaySettings201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Sets time-slice sets of a CATI specification (Build 2016.06).
        /// </summary>
        /// <param name="action">Request action with time-slice sets.</param>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public VoidResponse SetCatiTimeSliceSets201606(SetCatiSpecificationTimeSliceSetsAction action)
        {
            var client = this.CreateProxy();

            VoidResponse result = null;
            // Only the time-slice sets are sent by this call.
            ClientCommunicationAction.Using(client, c => result = c.SetCatiTimeSliceSets201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Sets time-zone settings of a CATI specification (Build 2016.06).
        /// </summary>
        /// <param name="action">Request action with time-zone settings.</param>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public VoidResponse SetCatiTimeZoneSettings201606(SetCatiSpecificationTimeZoneSettingsAction action)
        {
            var client = this.CreateProxy();

            VoidResponse result = null;
            // Only the time-zone settings are sent by this call.
            ClientCommunicationAction.Using(client, c => result = c.SetCatiTimeZoneSettings201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Sets treatments of a CATI specification (Build 2016.06).
        /// </summary>
        /// <param name="action">Request action with treatment settings.</param>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public VoidResponse SetCatiTreatments201606(SetCatiSpecificationTreatmentsAction action)
        {
            var client = this.CreateProxy();

            VoidResponse result = null;
            // Only the treatments are sent by this call.
            ClientCommunicationAction.Using(client, c => result = c.SetCatiTreatments201606(action), RefreshTokenAction());
            return result;
        }

        #endregion ICatiManagementService201603

        #region ICatiManagementService201606

        /// <summary>
        /// Gets a query response (for case info sql list) corresponding to a given request action (Build 20160.6).
        /// </summary>
        /// <param name="action">A database query action for which query response is requested.</param>
        /// <returns>A query response for the given query action.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        /// <remarks>
        /// NOTE: The query action is overloaded with respect to the <see cref="ICatiManagementService"/>
        /// interface for being flexible witht the specification sql assignement.
        /// </remarks>
        public QueryResponse201606 GetSelectCaseInfoQueryResponse201606(SelectCaseInfoQueryResponseAction201606 action)
        {
            // Each query below takes its own 201606 action type, but all of them return
            // QueryResponse201606.
            CatiManagementServiceClient client = CreateProxy();

            QueryResponse201606 result = null;
            // This selects case info rows. The action type, not a shared generic query, determines
            // which list is read.
            ClientCommunicationAction.Using(client, c => result = c.GetSelectCaseInfoQueryResponse201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a query response (for daybatch sql list) corresponding to a given request action (Build 20160.6).
        /// </summary>
        /// <param name="action">A database query action for which query response is requested.</param>
        /// <returns>A query response for the given query action.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        /// <remarks>
        /// NOTE: The query action is overloaded with respect to the <see cref="ICatiManagementService"/>
        /// interface for being flexible with the specification sql assignement.
        /// </remarks>
        public QueryResponse201606 GetSelectDaybatchQueryResponse201606(SelectDaybatchQueryResponseAction201606 action)
        {
            CatiManagementServiceClient client = CreateProxy();

            QueryResponse201606 result = null;
            // This selects daybatch rows through SelectDaybatchQueryResponseAction201606.
            ClientCommunicationAction.Using(client, c => result = c.GetSelectDaybatchQueryResponse201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a query response (for daybatch meta sql list) corresponding to a given request action (Build 2016.06).
        /// </summary>
        /// <param name="action">A database query action for which query response is requested.</param>
        /// <returns>A query response for the given query action.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public QueryResponse201606 GetSelectDaybatchMetaQueryResponse201606(SelectDaybatchMetaQueryResponseAction201606 action)
        {
            CatiManagementServiceClient client = CreateProxy();

            QueryResponse201606 result = null;
            // This selects daybatch meta rows through SelectDaybatchMetaQueryResponseAction201606.
            ClientCommunicationAction.Using(client, c => result = c.GetSelectDaybatchMetaQueryResponse201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a query response (for dial history sql list) corresponding to a given request action (Build 20160.6).
        /// </summary>
        /// <param name="action">A database query action for which query response is requested.</param>
        /// <returns>A query response for the given query action.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        /// <remarks>
        /// NOTE: The query action is overloaded with respect to the <see cref="ICatiManagementService"/>
        /// interface for being flexible witht the specification sql assignement.
        /// </remarks>
        public QueryResponse201606 GetSelectDialHistoryQueryResponse201606(SelectDialHistoryQueryResponseAction201606 action)
        {
            CatiManagementServiceClient client = CreateProxy();

            QueryResponse201606 result = null;
            // This selects dial history rows through SelectDialHistoryQueryResponseAction201606.
            ClientCommunicationAction.Using(client, c =>result = c.GetSelectDialHistoryQueryResponse201606(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets a query response (for events sql list) corresponding to a given request action (Build 20160.6).
        /// </summary>
        /// <param name="action">A database query action for which query response is requested.</param>
        /// <returns>A query response for the given query action.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        /// <remarks>
        /// NOTE: The query action is overloaded with respect to the <see cref="ICatiManagementService"/>
        /// interface for being flexible witht the specification sql assignement.
        /// </remarks>
        public QueryResponse201606 GetSelectEventsQueryResponse201606(SelectEventsQueryResponseAction201606 action)
        {
            CatiManagementServiceClient client = CreateProxy();

            QueryResponse201606 result = null;
            // This selects event rows through SelectEventsQueryResponseAction201606.
            ClientCommunicationAction.Using(client, c =>result = c.GetSelectEventsQueryResponse201606(action), RefreshTokenAction());
            return result;
        }

        #endregion ICatiManagementService201606


        #region ICatiManagementService2015

        /// <summary>
        /// Executes the BackupInstrumentData command for CATI Management service (Build 2015).
        /// </summary>
        /// <param name="action">A backup instrument action to be executed by the service.</param>
        /// <returns>Void response.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public VoidResponse BackupInstrumentData(BackupInstrumentDataAction action)
        {
            // The 2015 backup command runs with the same token refresh handling as the newer
            // operations.
            CatiManagementServiceClient client = CreateProxy();

            VoidResponse result = null;
            ClientCommunicationAction.Using(client, c => result = c.BackupInstrumentData(action), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Executes the ClearInstrumentData command for CATI Management service (Build 2015).
        /// </summary>
        /// <param name="action">A clear instrument data action to be executed by the service.</param>
        /// <returns>Void response.</returns>
        /// <response code="401">Unauthorized access (see notes section).</response>
        public VoidResponse ClearInstrumentData(ClearInstrumentDataAction action)
        {
            CatiManagementServiceClient client = CreateProxy();

            VoidResponse result = null;
            // This clears instrument data on the server side. The proxy adds no confirmation or
            // guard before sending the request.
            ClientCommunicationAction.Using(client, c => result = c.ClearInstrumentData(action), RefreshTokenAction());
            return result;
        }
        #endregion ICatiManagementService2015

    }

}
