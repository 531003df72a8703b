/*
 * Two versions of the summary response. Each extends its version's CatiResponse and carries one
 * summary table plus a dictionary of named tables, and both are read through ISummaryResponse
 * getters. Version 3 declares interface members and registers its concrete classes with KnownType,
 * while version 4 declares the concrete classes themselves.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
    using PritaNor.Blaise.Runtime.DataContract.Cati;

    using System.Runtime.Serialization;

    /// <summary>
    /// These entries let the serializer handle the version-3 classes stored in the interface-typed
    /// members below. Their rows are covered by the KnownType on SummaryInfoCollection201603.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    [KnownType(typeof(NamedSummaryInfoCollection201603))]
    [KnownType(typeof(SummaryInfoCollection201603))]
    [KnownType(typeof(SummaryInfoCollectionDictionary201603))]
    public class SummaryResponse201603 : CatiResponse, ISummaryResponse
    {
        /// <summary>
        /// This is null when the sender gives only the dictionary.
        /// </summary>
        [DataMember]
        public ISummaryInfoCollection Summary { get; set; }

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

    /// <summary>
    /// In version 4 the members are already typed as the concrete classes, which the serializer
    /// reaches directly.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion4)]
    [KnownType(typeof(SummaryInfoCollection201606))]
    [KnownType(typeof(NamedSummaryInfoCollection201606))]
    [KnownType(typeof(SummaryInfoCollectionDictionary201606))]
    public class SummaryResponse201606 : CatiResponse201606, ISummaryResponse
    {
        [DataMember]
        public SummaryInfoCollection201606 Summary { get; set; }

        /// <summary>
        /// Returns the concrete table widened to the interface, or null if not set.
        /// </summary>
        public ISummaryInfoCollection GetSummary()
        {
            return Summary;
        }

        [DataMember]
        public SummaryInfoCollectionDictionary201606 SummaryDictionary { get; set; }

        public ISummaryInfoCollectionDictionary GetSummaryDictionary()
        {
            return SummaryDictionary;
        }
    }
}
