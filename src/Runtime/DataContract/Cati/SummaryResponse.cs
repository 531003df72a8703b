/*
 * Response carrying summary data in two shapes, a single collection and a dictionary of
 * collections, each available as a serialized property and through a getter.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    [KnownType(typeof(SummaryInfoCollection))]
    [KnownType(typeof(SummaryInfoCollectionDictionary))]
    public class SummaryResponse : CatiResponse, ISummaryResponse
    {
        /// <summary>
        /// Declared as an interface, so the serializer depends on the KnownType attributes above to
        /// write and read the concrete types.
        /// </summary>
        [DataMember]
        public ISummaryInfoCollection Summary { get; set; }

        /// <summary>
        /// Returns the reference held by Summary, not a copy.
        /// </summary>
        public ISummaryInfoCollection GetSummary()
        {
            return Summary;
        }

        [DataMember]
        public ISummaryInfoCollectionDictionary SummaryDictionary { get; set; }

        public ISummaryInfoCollectionDictionary GetSummaryDictionary()
        {
            return SummaryDictionary;
        }
    }
}
