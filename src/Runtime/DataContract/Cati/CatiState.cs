/*
 * Serializable Cati state holding only the interviewer's name as a string.
 */
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2015/11")]
    public class CatiState
    {
        [DataMember]
        public string InterviewerName { get; set; }
    }
}
