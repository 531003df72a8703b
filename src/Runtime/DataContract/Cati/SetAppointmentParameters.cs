namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set an <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.Appointment.Settings"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.setappointmentparameters")]
    public class SetAppointmentParameters
    {
        /// <summary>
        /// The name of the appointment type to route back to.
        /// </summary>
        [DataMember]
        public string RouteBack { get; set; }

        /// <summary>
        /// The interval used to divide time in appointment time slots.
        /// </summary>
        [DataMember]
        public int? AppointmentInterval { get; set; }

        /// <summary>
        /// The number of minutes prior to the start of the next appointment before new appointments cannot be made.
        /// </summary>
        [DataMember]
        public int? AppointmentBuffer { get; set; }

        /// <summary>
        /// Preferred day for an appointment. Can be any string, but must at least cover "Day1", "Day2" ... "Day7" (as defined in
        /// <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.Appointment.Settings"/>. This allows for future extensions, with more
        /// appointment preferences.
        /// </summary>
        [DataMember]
        public string DatePreference { get; set; }

        /// <summary>
        /// Preferred time for an appointment. Can be any string, but must at least cover "BeforeNoon", "NoonToNight" and "NightAndPastMidnight".
        /// </summary>
        [DataMember]
        public string TimePreference { get; set; }

        /// <summary>
        /// Whether or not the appointment time comes from the datamodel or whether it is determined at dial time (fixed/flexible appointment).
        /// </summary>
        [DataMember]
        public bool? KeepTimeOfExpiredAppointment { get; set; }

        /// <summary>
        /// Whether or not to show the appointment summary. The appointment summary shows data from the appointment field set.
        /// </summary>
        [DataMember]
        public bool? ShowAppointmentSummary { get; set; }

        /// <summary>
        /// Whether expired appointments are treated as if they are medium to act as if they are medium to keep
        /// the quota field values the same as they are in an appointed case.
        /// </summary>
        [DataMember]
        public bool? TreatExpiredAppAsMedium { get; set; }
    }
}
