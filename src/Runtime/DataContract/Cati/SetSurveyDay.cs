namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains the settings of a survey day to be set.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    public class SetSurveyDay
    {
        /// <summary>
        /// The date of this survey day.
        /// </summary>
        [DataMember]
        public int? Date { get; set; }

        /// <summary>
        /// Whether this survey day is active.
        /// </summary>
        [DataMember]
        public bool? Active { get; set; }

        /// <summary>
        /// Whether this is a global survey day. Applicable only if <see cref="Date"/> is 0.
        /// </summary>
        [DataMember]
        public bool? Global { get; set; }
    }
}
