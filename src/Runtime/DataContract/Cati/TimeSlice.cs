/*
 * Read-side data contract for one time slice, the non-nullable counterpart of SetTimeSlice; Days
 * stays a string while the times and MaxTry are ints.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class TimeSlice
    {
        [DataMember] public string Days { get; set; }

        [DataMember] public int StartTime { get; set; }

        [DataMember] public int EndTime { get; set; }

        [DataMember] public int MaxTry { get; set; }
    }
}
