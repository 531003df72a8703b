/*
 * Daybatch settings as four ints: the batch size, the maximum number of calls, and the days to
 * wait after no answer or after an answering machine. None of them is range-checked here.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2015/11")]
    public class DaybatchParameters
    {
        [DataMember]
        public int DaybatchSize { get; set; }

        [DataMember]
        public int MaxNumberOfCalls { get; set; }

        [DataMember]
        public int DaysBetweenNoAnswer { get; set; }

        [DataMember]
        public int DaysBetweenAnsweringMachine { get; set; }
    }
}
