/*
 * Serializable appointment settings held by a Cati specification: route-back and date and time
 * preference strings, two integer values for the interval and the buffer, and three flags about
 * expired appointments and the summary.
 */
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Cati.Enums;

namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    [DataContract(Namespace = "http://www.survey.example/cati/2015/11")]
    public class AppointmentParameters
    {
        [DataMember]
        public string RouteBack { get; set; }

        /// <summary>
        /// No range is enforced here; an omitted int arrives as 0 and an omitted bool as false.
        /// </summary>
        [DataMember]
        public int AppointmentInterval { get; set; }

        [DataMember]
        public int AppointmentBuffer { get; set; }

        [DataMember]
        public string DatePreference { get; set; }

        [DataMember]
        public string TimePreference { get; set; }

        [DataMember]
        public bool KeepTimeOfExpiredAppointment { get; set; }

        [DataMember]
        public bool ShowAppointmentSummary { get; set; }

        [DataMember]
        public bool TreatExpiredAppAsMedium { get; set; }
    }
}
