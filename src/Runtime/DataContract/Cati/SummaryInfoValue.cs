/*
 * One version-3 summary cell, holding a value as text with an annotation. SummaryInfo201603 keeps
 * an array of these.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    public class SummaryInfoValue
    {
        /// <summary>
        /// Kept as a string, so any parsing into numbers is left to the reader.
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string Annotation { get; set; }
    }
}
