namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set a <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.TimeSlice.TimeSlice"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.settimeslicesets.settimeslices")]
    public class SetTimeSlice
    {
        /// <summary>
        /// A number which defines the days on which this time slice may be used to release sample cases as a bit map. The bits are ordered as 1234567,
        /// The 76543210 is included to be able to include the definition or lame.htm form this time slice set for inclusion in WebSurvey. Bit 0 is
        /// used to indicate whether the time slice should be used on holidays/Sundays.
        /// </summary>
        [DataMember]
        public string Days { get; set; }

        /// <summary>
        /// The start time of this time slice in minutes after midnight.
        /// </summary>
        [DataMember]
        public int? StartTime { get; set; }

        /// <summary>
        /// The end time of this time slice in minutes after midnight.
        /// </summary>
        [DataMember]
        public int? EndTime { get; set; }

        /// <summary>
        /// The number of calls in a day which are allowed while a sample case is in this time slice. A call is a count of 1, A busy call is a count of
        /// 0.5.
        /// </summary>
        [DataMember]
        public int? MaxTry { get; set; }
    }
}
