  /*
   * Two event-argument types deliver the results of asynchronous reporting-service calls to
   * completion handlers. Each keeps the raw result array from its creator and exposes the first
   * element cast to the expected contract type. The exception, cancellation flag and user state go
   * to the AsyncCompletedEventArgs base, which owns them.
   */
  using System;
  using System.ComponentModel;
  using System.ServiceModel;
  using PritaNor.Blaise.Administer.Reporting.ClientProxy;
  using PritaNor.Blaise.Administer.DataContract.Reporting;
  using PritaNor.Blaise.Runtime.DataContract.Common.State;
  namespace PritaNor.Blaise.Administer.Reporting.ClientProxy.Async {
  
  ///<summary>
  /// Class for Asynchronous Events.
  ///</summary>
  public class GetReportingInfoForSurveyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
          
          /// <summary>
          /// Raw results of the finished call, which may be null or empty; only element 0 is ever
          /// read.
          /// </summary>
          private object[] results;
          
          public GetReportingInfoForSurveyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                  base(exception, cancelled, userState) {
              this.results = results;
          }
          

          /// <summary>
          /// Yields results[0] cast to ReportingInfo, or null when the array is null or has length
          /// 0; Error and Cancelled are not consulted here.
          /// </summary>
          public ReportingInfo ReportingInfo {
              get {
                  if (((results != null) 
                              && (results.Length != 0))) {
                      return ((ReportingInfo)(results[0]));
                  }
                  return null;
              }
          }
      }

  ///<summary>
  /// Class for Asynchronous Events.
  ///</summary>
  public class GetVersionResponseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
          
          private object[] results;
          
          public GetVersionResponseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                  base(exception, cancelled, userState) {
              this.results = results;
          }
          

          /// <summary>
          /// Same rule as ReportingInfo above: first element cast to VersionResponse, otherwise
          /// null.
          /// </summary>
          public VersionResponse VersionResponse {
              get {
                  if (((results != null) 
                              && (results.Length != 0))) {
                      return ((VersionResponse)(results[0]));
                  }
                  return null;
              }
          }
      }
      
  }
