/*
 * Read-side data contract for time-zone settings: calling-window limits, appointment grace, the
 * zone list and the server's zone id, mirroring SetTimeZoneSettings with non-nullable ints.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class TimeZoneCollection
    {
        [DataMember] public int AppointmentGrace { get; set; }

        [DataMember] public int DoNotCallAfter { get; set; }

        [DataMember] public int DoNotCallBefore { get; set; }

        [DataMember] public List<TimeZone> TimeZones { get; set; }

        /// <summary>
        /// Kept as a string id, separate from the codes in TimeZones.
        /// </summary>
        [DataMember] public string ServerTimeZoneId { get; set; }
    }
}
