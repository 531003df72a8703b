namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set the daybatch parameters.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.setdaybatchparameters")]
    public class SetDaybatchParameters
    {
        /// <summary>
        /// The size of the daybatch.
        /// </summary>
        [DataMember]
        public int? DaybatchSize { get; set; }

        /// <summary>
        /// The upper limit on the number of calls.
        /// </summary>
        [DataMember]
        public int? MaxNumberOfCalls { get; set; }

        /// <summary>
        /// The number of days between no answers.
        /// </summary>
        [DataMember]
        public int? DaysBetweenNoAnswer { get; set; }

        /// <summary>
        /// The number of days between answering machine results.
        /// </summary>
        [DataMember]
        public int? DaysBetweenAnsweringMachine { get; set; }
    }
}
