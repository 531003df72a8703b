/*
 * Three versions of a holder for an array of named summary collections. The version-3 and
 * version-4 types add a KeyType string. The version-4 type declares its array as
 * NamedSummaryInfoCollection201606[] rather than the interface.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = Constants.CatiNamespace)]
    public class SummaryInfoCollectionDictionary : ISummaryInfoCollectionDictionary
    {
        [DataMember]
        public INamedSummaryInfoCollection[] SummaryInfo { get; set; }

        /// <summary>
        /// Returns the stored array itself, or null if not set.
        /// </summary>
        public INamedSummaryInfoCollection[] GetSummaryInfo()
        {
            return this.SummaryInfo;
        }
    }
    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    public class SummaryInfoCollectionDictionary201603 : ISummaryInfoCollectionDictionary
    {
        /// <summary>
        /// This is null when absent from the message.
        /// </summary>
        [DataMember]
        public string KeyType { get; set; }

        [DataMember]
        public INamedSummaryInfoCollection[] SummaryInfo { get; set; }

        public INamedSummaryInfoCollection[] GetSummaryInfo()
        {
            return this.SummaryInfo;
        }
    }
    [DataContract(Namespace = Constants.CatiNamespaceVersion4)]
    public class SummaryInfoCollectionDictionary201606 : ISummaryInfoCollectionDictionary
    {
        [DataMember]
        public string KeyType { get; set; }

        [DataMember]
        public NamedSummaryInfoCollection201606[] SummaryInfo { get; set; }

        /// <summary>
        /// Hands back the concrete array as INamedSummaryInfoCollection[] through array covariance.
        /// Writing another implementation into it throws ArrayTypeMismatchException.
        /// </summary>
        public INamedSummaryInfoCollection[] GetSummaryInfo()
        {
            return SummaryInfo;
        }
    }
}
