namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set an <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.Scheduler.SchedulerParameter"/> object for the
    /// <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.Scheduler.SchedulerParameters.Types.Medium"/> or the
    /// <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.Scheduler.SchedulerParameters.Types.Hard"/> type.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.setschedulerparameters")]
    public class SetMediumHardSchedulerParameters
    {
        /// <summary>
        /// The name for the query parameter.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// The number of minutes after a no answer becomes valid that an interviewer group still counts as active in the dynamic quota.
        /// </summary>
        [DataMember]
        public int? GroupDeactivationDelay { get; set; }

        /// <summary>
        /// The number of minutes after a no answer becomes the sample case is acceptable to any interviewer in the group.
        /// </summary>
        [DataMember]
        public int? InterviewerDeactivationDelay { get; set; }

        /// <summary>
        /// The upper limit on the number of busy dials.
        /// </summary>
        [DataMember]
        public int? MaxNumberOfBusyDials { get; set; }

        /// <summary>
        /// The upper limit on the number of dials.
        /// </summary>
        [DataMember]
        public int? MaxNumberOfDials { get; set; }

        /// <summary>
        /// The minimum amount of time between consecutive no answer.
        /// </summary>
        [DataMember]
        public int? MinimumTimeBetweenNoAnswer { get; set; }

        /// <summary>
        /// The minutes between busy dials.
        /// </summary>
        [DataMember]
        public int[] MinutesBetweenBusyDials { get; set; }

        /// <summary>
        /// Whether or not to allow an answering machine call and a no answer result on the same day.
        /// </summary>
        [DataMember]
        public bool? NoSameDayAnsweringsMachineCalls { get; set; }

        /// <summary>
        /// Whether to only expire no answers after the allowed comeback time has passed, or whether to allow expiration after
        /// expiration of the group deactivation time and the interviewer deactivation time. When, "only expire on deactivation
        /// delays" is turned off, no answer cases are expired after the allowed comeback time has passed or after deactivation
        /// of the interviewer and interviewer group.
        /// </summary>
        [DataMember]
        public bool? OnlyExpireOnDeactivationDelays { get; set; }
    }
}
