namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set the <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.Scheduler.SchedulerParameters"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.setschedulerparameters")]
    public class SetSchedulerParameters
    {
        /// <summary>
        /// Contains the values for the default scheduler parameter.
        /// </summary>
        [DataMember]
        public SetDefaultSoftSchedulerParameters DefaultSchedulerParameters { get; set; }

        /// <summary>
        /// Contains the values for the soft scheduler parameter.
        /// </summary>
        [DataMember]
        public SetDefaultSoftSchedulerParameters SoftSchedulerParameters { get; set; }

        /// <summary>
        /// Contains the values for the medium scheduler parameter.
        /// </summary>
        [DataMember]
        public SetMediumHardSchedulerParameters MediumSchedulerParameters { get; set; }

        /// <summary>
        /// Contains the values for the hard scheduler parameter.
        /// </summary>
        [DataMember]
        public SetMediumHardSchedulerParameters HardSchedulerParameters { get; set; }
    }
}
