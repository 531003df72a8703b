/*
 * Data contract wrapping the list of TimeSliceSet items.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class TimeSliceCollection
    {
        /// <summary>
        /// Gives objects built in code an empty list. DataContractSerializer does not run
        /// constructors, so a deserialized instance whose payload omits Sets holds null.
        /// </summary>
        public TimeSliceCollection()
        {
            Sets = new List<TimeSliceSet>();
        }

        [DataMember]
        public List<TimeSliceSet> Sets { get; set; }
    }
}
