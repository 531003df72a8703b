namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Security.Shared;

    /// <summary>
    /// Contains all the data needed to set a <see cref="PritaNor.Blaise.Runtime.BusinessObject.Cati.Engine.TimeSlice.TimeSliceSet"/> object.
    /// </summary>
    [DataContract(Namespace = "http://www.cati-suite.example/cati/2016/06")]
    [ObjectAuthorize(ActionPrefix = "CATI.settimeslicesets")]
    public class SetTimeSliceSet
    {
        /// <summary>
        /// The code of the time slice set.
        /// </summary>
        [DataMember]
        public string Code { get; set; }

        /// <summary>
        /// The name of the time slice set.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Whether or not this time slice set is to be used for the first call. First call time slice sets have a slightly different format. Only needed
        /// for a create request.
        /// </summary>
        [DataMember]
        public bool? ForFirstCall { get; set; }

        /// <summary>
        /// Whether or not the used of this time slice set is to continue same day or to mandatorily wait right until the next day (given the time slice restraints).
        /// </summary>
        [DataMember]
        public bool? SameDay { get; set; }

        /// <summary>
        /// A collection of time slices.
        /// </summary>
        [DataMember]
        public List<SetTimeSlice> Slices { get; set; }
    }
}
