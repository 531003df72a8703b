/*
 * Carries a SurveyInfo array from an asynchronous completion, alongside the error, cancellation
 * flag and user state kept by the AsyncCompletedEventArgs base; the array is stored as given and
 * exposed read-only.
 */
using System;
using System.ComponentModel;
using SurveyInfo = PritaNor.Blaise.Administer.DataContract.Deploy.SurveyInfo;
using PritaNor.Blaise.Administer.DataContract.Deploy;

namespace PritaNor.Blaise.Runtime.ClientLogic
{
    public class GetSurveyInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private PritaNor.Blaise.Administer.DataContract.Deploy.SurveyInfo[] results;

        public GetSurveyInfoCompletedEventArgs(PritaNor.Blaise.Administer.DataContract.Deploy.SurveyInfo[] results, Exception exception, bool cancelled, object userState) 
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public PritaNor.Blaise.Administer.DataContract.Deploy.SurveyInfo[] SurveyInfo
        {
            get
            {
          // Returns the stored array as is, without checking Error or Cancelled first.
          return results;
            }
        }
    }
}
