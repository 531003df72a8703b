/*
 * Builds a WCF client for the CATI management service and forwards each operation unchanged to the
 * channel. The constructor derives both the binding and the endpoint address from one binding
 * name, so the transport and the URL scheme are chosen together: "https", "net.tcp", or plain HTTP
 * for anything else. Operations from older contract versions are reached by casting the channel to
 * the versioned interface, while the rest are called on the channel directly. Each method is a
 * single pass-through with no retry, caching or state beyond the channel that ClientBase holds.
 */
namespace PritaNor.Blaise.Runtime.Cati.ClientProxy
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using static System.StringComparer;
    using DataContract.Cati;
    using DataContract.Cati.Actions;
    using DataContract.Common.State;
    using IServiceContract;
    using PritaNor.Blaise.Shared.ServiceModelEx;

    /// <summary>
    /// Thin WCF client for the management service; it implements all three contract versions over a
    /// single channel typed to ICatiManagementService.
    /// </summary>
    public class CatiManagementServiceClient : ClientBase<ICatiManagementService>, ICatiManagementService, ICatiManagementService201603, ICatiManagementService2015
    {
        public CatiManagementServiceClient(string binding, string machineName, int port)
            : base(CreateBinding(binding), CreateEndpoint(binding, machineName, port))
        {
        }

        /// <summary>
        /// The cast is a runtime interface cast, so if the channel object did not implement the
        /// older interface it would throw InvalidCastException rather than return null.
        /// </summary>
        public VoidResponse GetVoidResponse(VoidResponseAction action)
        {
            // Operations from older contract versions are reached by casting the channel to the
            // interface that declares them.
            return ((ICatiManagementService2015)Channel).GetVoidResponse(action);
        }

        /// <summary>
        /// The 2016-03 variant takes a different action type, VoidResponseAction2, but returns the
        /// same VoidResponse type as the 2015 call.
        /// </summary>
        public VoidResponse GetVoidResponse201603(VoidResponseAction2 action)
        {
            return ((ICatiManagementService201603)Channel).GetVoidResponse201603(action);
        }

        /// <summary>
        /// GetQueryResponse and GetQueryResponse201606 accept the same QueryResponseAction and
        /// differ only in their response type and in which interface the call goes through.
        /// </summary>
        public QueryResponse GetQueryResponse(QueryResponseAction action)
        {
            return ((ICatiManagementService201603)Channel).GetQueryResponse(action);
        }

        public QueryResponse201606 GetQueryResponse201606(QueryResponseAction action)
        {
            return Channel.GetQueryResponse201606(action);
        }

        public StringResponse GetStringResponse(StringResponseAction action)
        {
            return ((ICatiManagementService201603)Channel).GetStringResponse(action);
        }

        public StreamResponse GetStreamResponse(StreamResponseAction action)
        {
            return ((ICatiManagementService2015)Channel).GetStreamResponse(action);
        }

        /// <summary>
        /// The three summary calls share one SummaryResponseAction type. The caller picks the
        /// response shape by choosing the versioned method: 2015 and 2016-03 go through casts, and
        /// 2016-06 goes to the channel itself.
        /// </summary>
        public SummaryResponse GetSummaryResponse(SummaryResponseAction action)
        {
            return ((ICatiManagementService2015)Channel).GetSummaryResponse(action);
        }

        public SummaryResponse201603 GetSummaryResponse201603(SummaryResponseAction action)
        {
            return ((ICatiManagementService201603)Channel).GetSummaryResponse201603(action);
        }

        public SummaryResponse201606 GetSummaryResponse201606(SummaryResponseAction action)
        {
            return Channel.GetSummaryResponse201606(action);
        }

        public CatiSpecificationResponse GetCatiSpecificationResponse(CatiSpecificationResponseAction action)
        {
            return ((ICatiManagementService2015)Channel).GetCatiSpecificationResponse(action);
        }

        /// <summary>
        /// Only the 2016-03 specification call has its own action type; the 2015 and 2016-06 calls
        /// both take CatiSpecificationResponseAction.
        /// </summary>
        public CatiSpecificationResponse201603 GetCatiSpecificationResponse201603(CatiSpecificationResponseAction201603 action)
        {
            return ((ICatiManagementService201603)Channel).GetCatiSpecificationResponse201603(action);
        }

        public CatiSpecificationResponse201606 GetCatiSpecificationResponse201606(CatiSpecificationResponseAction action)
        {
            return Channel.GetCatiSpecificationResponse201606(action);
        }

        /// <summary>
        /// Field data has no version suffix, yet it is called on the channel without a cast, unlike
        /// other unsuffixed operations such as GetVoidResponse and GetStreamResponse.
        /// </summary>
        public CatiFieldDataResponse GetCatiFieldDataResponse(CatiFieldDataResponseAction action)
        {
            return Channel.GetCatiFieldDataResponse(action);
        }

        /// <summary>
        /// The version query goes through the 2015 interface cast, even though the class also
        /// implements the newer contracts.
        /// </summary>
        public VersionResponse GetVersionResponse()
        {
            return ((ICatiManagementService2015)Channel).GetVersionResponse();
        }

        /// <summary>
        /// All bindings lift message size, buffer size and every reader quota to int.MaxValue so
        /// large query, stream and specification replies fit.
        /// </summary>
        protected static Binding CreateBinding(string bind)
        {
            // The comparison uses the invariant culture and ignores case, so "HTTPS" or "Https"
            // also select this branch. A null value matches neither test and falls through to
            // plain HTTP.
            if (InvariantCultureIgnoreCase.Equals(bind, "https"))
            {
                // The https branch has no explicit timeouts, so it keeps the binding's defaults.
                return new BasicHttpBinding(BasicHttpSecurityMode.Transport)
                {
                    Security =
                    {
                        Transport = { ClientCredentialType = HttpClientCredentialType.None }
                    },
                    MaxReceivedMessageSize = int.MaxValue,
                    MaxBufferSize = Int32.MaxValue,
                    ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas()
                    {
                        MaxArrayLength = Int32.MaxValue,
                        MaxBytesPerRead = Int32.MaxValue,
                        MaxDepth = Int32.MaxValue,
                        MaxNameTableCharCount = Int32.MaxValue,
                        MaxStringContentLength = Int32.MaxValue
                    }
                };
            }

            // Net.tcp uses SecurityMode.None, so this branch applies neither transport nor message
            // security.
            if (InvariantCultureIgnoreCase.Equals(bind, "net.tcp"))
            {
                // MaxReceivedMessageSize and MaxBufferSize are both int.MaxValue so that they stay
                // equal, which buffered transfer requires; raising only one of them would be
                // rejected in that mode. ReaderQuotas is replaced by a new object that sets all
                // five quota properties, so none of them keeps its default. new TimeSpan(0, 5, 0)
                // is zero hours, five minutes and zero seconds, applied to both send and receive.
                return new NetTcpBinding(SecurityMode.None)
                {
                    MaxReceivedMessageSize = int.MaxValue,
                    MaxBufferSize = Int32.MaxValue,
                    ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas()
                    {
                        MaxArrayLength = Int32.MaxValue,
                        MaxBytesPerRead = Int32.MaxValue,
                        MaxDepth = Int32.MaxValue,
                        MaxNameTableCharCount = Int32.MaxValue,
                        MaxStringContentLength = Int32.MaxValue
                    },
                    ReceiveTimeout = new TimeSpan(0, 5, 0),
                    SendTimeout = new TimeSpan(0, 5, 0)
                };
            }

            // Any value other than "https" or "net.tcp" lands here and uses plain HTTP
            // with no security.
            return new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.None)
            {
                Security = {
                    Transport = { ClientCredentialType = HttpClientCredentialType.None }
                },
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = Int32.MaxValue,
                ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas()
                {
                    MaxArrayLength = Int32.MaxValue,
                    MaxBytesPerRead = Int32.MaxValue,
                    MaxDepth = Int32.MaxValue,
                    MaxNameTableCharCount = Int32.MaxValue,
                    MaxStringContentLength = Int32.MaxValue
                },
                ReceiveTimeout = new TimeSpan(0, 5, 0),
                SendTimeout = new TimeSpan(0, 5, 0)
            };
        }

        protected static EndpointAddress CreateEndpoint(string binding, string machineName, int port)
        {
            // The address pattern is filled with the machine name and the port, in that argument
            // order. The port goes into the URL text as given, with no range check.
            string URL = string.Format(Blaise.Constants.ServiceNames.CatiManagementAddress, machineName, port);
            if (InvariantCultureIgnoreCase.Equals(binding, "net.tcp"))
            {
                URL = URL.Replace("http://", "net.tcp://");
            }
            else if (InvariantCultureIgnoreCase.Equals(binding, "https"))
            {
                URL = URL.Replace("http://", "https://");
            }
            // EndpointAddress parses the text as a URI, so a machine name that does not form a
            // valid host makes client construction throw.
            return new EndpointAddress(URL);
        }

        /// <summary>
        /// The 2016-06 operations are declared on ICatiManagementService itself, so they call the
        /// channel directly without a cast.
        /// </summary>
        public VoidResponse CreateDaybatch201606(CreateDaybatchAction201606 action)
        {
            return Channel.CreateDaybatch201606(action);
        }

        /// <summary>
        /// RevokeCase201606 and MakeSuperAppointment201606 take the same SetFormStatusAction201606
        /// type, so the method chosen, not the action type, selects the server operation.
        /// </summary>
        public VoidResponse RevokeCase201606(SetFormStatusAction201606 action)
        {
            return Channel.RevokeCase201606(action);
        }

        public VoidResponse MakeSuperAppointment201606(SetFormStatusAction201606 action)
        {
            return Channel.MakeSuperAppointment201606(action);
        }

        public VoidResponse AddDaybatchRecord201606(AddDaybatchRecordAction201606 action)
        {
            return Channel.AddDaybatchRecord201606(action);
        }

        public VoidResponse RemoveFromDaybatch201606(RemoveFromDaybatchAction201606 action)
        {
            return Channel.RemoveFromDaybatch201606(action);
        }

        public VoidResponse SetDialedNumber201606(SetDialedNumberAction201606 action)
        {
            return Channel.SetDialedNumber201606(action);
        }

        public VoidResponse UpdateDaybatchEntry201606(UpdateDaybatchEntryAction action)
        {
            return Channel.UpdateDaybatchEntry201606(action);
        }

        /// <summary>
        /// Each CATI specification setting has its own setter and action type. They all return
        /// VoidResponse and go straight to the channel, with the same size limits and timeouts as
        /// every other call here.
        /// </summary>
        public VoidResponse SetCatiGeneralParameters201606(SetCatiSpecificationGeneralParametersAction action)
        {
            return Channel.SetCatiGeneralParameters201606(action);
        }

        public VoidResponse SetCatiAppointmentParameters201606(SetCatiSpecificationAppointmentParametersAction action)
        {
            return Channel.SetCatiAppointmentParameters201606(action);
        }

        public VoidResponse SetCatiDaybatchParameters201606(SetCatiSpecificationDaybatchParametersAction action)
        {
            return Channel.SetCatiDaybatchParameters201606(action);
        }

        public VoidResponse SetCatiSchedulerParameters201606(SetCatiSpecificationSchedulerParametersAction action)
        {
            return Channel.SetCatiSchedulerParameters201606(action);
        }

        public VoidResponse SetCatiSelectFieldSettings201606(SetCatiSpecificationSelectFieldSettingsAction action)
        {
            return Channel.SetCatiSelectFieldSettings201606(action);
        }

        public VoidResponse SetCatiSortFieldSettings201606(SetCatiSpecificationSortFieldSettingsAction action)
        {
            return Channel.SetCatiSortFieldSettings201606(action);
        }

        public VoidResponse SetCatiFieldSelection201606(SetCatiSpecificationFieldSelectionAction action)
        {
            return Channel.SetCatiFieldSelection201606(action);
        }

        public VoidResponse SetCatiSurveyDaySettings201606(SetCatiSpecificationSurveyDaySettingsAction action)
        {
            return Channel.SetCatiSurveyDaySettings201606(action);
        }

        public VoidResponse SetCatiTimeSliceSets201606(SetCatiSpecificationTimeSliceSetsAction action)
        {
            return Channel.SetCatiTimeSliceSets201606(action);
        }

        public VoidResponse SetCatiTimeZoneSettings201606(SetCatiSpecificationTimeZoneSettingsAction action)
        {
            return Channel.SetCatiTimeZoneSettings201606(action);
        }

        public VoidResponse SetCatiTreatments201606(SetCatiSpecificationTreatmentsAction action)
        {
            return Channel.SetCatiTreatments201606(action);
        }

        /// <summary>
        /// The five select queries each have their own action type, but all of them return
        /// QueryResponse201606, the same shape as GetQueryResponse201606.
        /// </summary>
        public QueryResponse201606 GetSelectCaseInfoQueryResponse201606(SelectCaseInfoQueryResponseAction201606 action)
        {
            return Channel.GetSelectCaseInfoQueryResponse201606(action);
        }

        public QueryResponse201606 GetSelectDaybatchQueryResponse201606(SelectDaybatchQueryResponseAction201606 action)
        {
            return Channel.GetSelectDaybatchQueryResponse201606(action);
        }

        public QueryResponse201606 GetSelectDaybatchMetaQueryResponse201606(SelectDaybatchMetaQueryResponseAction201606 action)
        {
            return Channel.GetSelectDaybatchMetaQueryResponse201606(action);
        }

        public QueryResponse201606 GetSelectDialHistoryQueryResponse201606(SelectDialHistoryQueryResponseAction201606 action)
        {
            return Channel.GetSelectDialHistoryQueryResponse201606(action);
        }

        public QueryResponse201606 GetSelectEventsQueryResponse201606(SelectEventsQueryResponseAction201606 action)
        {
            return Channel.GetSelectEventsQueryResponse201606(action);
        }

        /// <summary>
        /// Backup and clear use the same channel and bindings as the other calls, so they are bound
        /// by the same five-minute timeouts on the non-https binding.
        /// </summary>
        public VoidResponse BackupInstrumentData(BackupInstrumentDataAction action)
        {
            return Channel.BackupInstrumentData(action);
        }

        /// <summary>
        /// Clearing is sent the same way as backup, and nothing here orders the two. A caller that
        /// needs a backup before clearing must make and check the backup call first.
        /// </summary>
        public VoidResponse ClearInstrumentData(ClearInstrumentDataAction action)
        {
            return Channel.ClearInstrumentData(action);
        }
    }
}
