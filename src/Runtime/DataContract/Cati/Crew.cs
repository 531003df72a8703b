/*
 * Serializable crew entry: a size plus start and end times as ints, with no unit or range checked.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2015/11")]
    public class Crew
    {
        [DataMember]
        public int CrewSize { get; set; }

        [DataMember]
        public int StartTime { get; set; }

        [DataMember]
        public int EndTime { get; set; }
    }
}
