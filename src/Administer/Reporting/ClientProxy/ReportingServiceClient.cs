  /*
   * A WCF client proxy for the reporting service, built on ClientBase with an explicitly supplied
   * binding and endpoint address. Each operation passes its arguments to the channel viewed as
   * IReportingServiceJune2015 and returns that call's result unchanged.
   */
  using System;
  using System.ServiceModel;
  using PritaNor.Blaise.Administer.Reporting.IServiceContract;
  using PritaNor.Blaise.Runtime.DataContract.Common.State;
  using PritaNor.Blaise.Administer.DataContract.Reporting;
  
  
  namespace PritaNor.Blaise.Administer.Reporting.ClientProxy {
      
      
      
      public class ReportingServiceClient : System.ServiceModel.ClientBase<IReportingService>, PritaNor.Blaise.Administer.Reporting.IServiceContract.IReportingService, PritaNor.Blaise.Administer.Reporting.IServiceContract.IReportingServiceJune2015 {
          
          /// <summary>
          /// Binding and address go straight to ClientBase, which builds the channel used by every
          /// call below.
          /// </summary>
          public ReportingServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                  base(binding, remoteAddress) {
          }

          /// <summary>
          /// Casts the channel to the June2015 contract and returns its ReportingInfo for this
          /// instrument and server park.
          /// </summary>
          public PritaNor.Blaise.Administer.DataContract.Reporting.ReportingInfo GetReportingInfoForSurvey(System.Guid instrumentId, string serverpark) {
              return ((IReportingServiceJune2015)(base.Channel)).GetReportingInfoForSurvey(instrumentId, serverpark);
          }
          
          /// <summary>
          /// Takes no arguments and forwards the call through the same June2015 channel cast.
          /// </summary>
          public PritaNor.Blaise.Runtime.DataContract.Common.State.VersionResponse GetVersionResponse() {
              return ((IReportingServiceJune2015)(base.Channel)).GetVersionResponse();
          }
      }
  }
