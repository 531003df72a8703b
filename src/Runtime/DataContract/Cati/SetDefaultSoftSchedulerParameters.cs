namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set an <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.Scheduler.SchedulerParameter"/> object for the
    /// <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.Scheduler.SchedulerParameters.Types.Default"/> or the
    /// <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.Scheduler.SchedulerParameters.Types.Soft"/> type.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.setschedulerparameters")]
    public class SetDefaultSoftSchedulerParameters
    {
        /// <summary>
        /// The name for the query parameter.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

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
    }
}
