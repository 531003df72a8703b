/*
 * Event data carrying an array of SurveyInfo results, stored as passed to the constructor and read
 * back through the SurveyInfo property.
 */
using PritaNor.Blaise.Administer.DataContract.Deploy;
using System;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class GetSurveyInfoCompletedEventArgs : EventArgs
    {
        private SurveyInfo[] results;

        public GetSurveyInfoCompletedEventArgs(SurveyInfo[] results)
        {
            this.results = results;
        }

        public SurveyInfo[] SurveyInfo
        {
            get
            {
                return this.results;
            }
        }
    }
}
