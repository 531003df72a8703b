namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set an <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.TimeSystem.TimeSystem"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.settimezonesettings")]
    public class SetTimeZoneSettings
    {
        /// <summary>
        /// The extended time after the end of the appointment start time during which that appointment still allowed to be called.
        /// </summary>
        [DataMember]
        public int? AppointmentGrace { get; set; }

        /// <summary>
        /// The number of minutes after midnight after which calling may be closed.
        /// </summary>
        [DataMember]
        public int? DoNotCallAfter { get; set; }

        /// <summary>
        /// The number of minutes after midnight before which calling is not allowed.
        /// </summary>
        [DataMember]
        public int? DoNotCallBefore { get; set; }

        /// <summary>
        /// A collection of Time zones.
        /// </summary>
        [DataMember]
        public List<SetTimeZone> TimeZones { get; set; }

        /// <summary>
        /// The Id of the time zone.
        /// </summary>
        [DataMember]
        public string ServerTimeZoneId { get; set; }
    }
}
