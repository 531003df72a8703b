/*
 * Action contract for starting a survey. It holds an instrument ID, key values as a string array,
 * and string-keyed dictionaries of runtime parameters and fields.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IStartSurveyAction
    {
        string InstrumentID { get; set; }
        string[] KeyValue { get; set; }
        Dictionary<string, string> RuntimeParameters { get; set; }
        Dictionary<string, string> Fields { get; set; }
    }
}
