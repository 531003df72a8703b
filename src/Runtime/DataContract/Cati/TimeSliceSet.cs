/*
 * Read-side data contract for one time slice set: code, name, first-call and same-day flags, and
 * its TimeSlice entries, mirroring SetTimeSliceSet with non-nullable flags.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class TimeSliceSet
    {
        [DataMember] public string Code { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public bool ForFirstCall { get; set; }

        [DataMember] public bool SameDay { get; set; }

        /// <summary>
        /// Not initialized here, so it is null when a payload omits it.
        /// </summary>
        [DataMember] public List<TimeSlice> Slices { get; set; }
    }
}
