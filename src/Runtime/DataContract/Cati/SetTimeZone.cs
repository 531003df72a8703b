namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains all the data needed to set an <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.TimeSystem.TimeZone"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    public class SetTimeZone
    {
        /// <summary>
        /// The code of this time zone.
        /// </summary>
        [DataMember]
        public string Code { get; set; }

        /// <summary>
        /// The name of this time zone.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
    }
}
