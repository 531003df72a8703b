/*
 * Three versions of a summary table. ColumnHeaders names the columns and Values holds the rows.
 * The unversioned and version-3 types declare rows as ISummaryInfo[] and register their row class
 * with KnownType. The version-4 type declares SummaryInfo201603[] directly.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Without this entry the serializer could not write SummaryInfo rows stored in the
    /// interface-typed array.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespace)]
    [KnownType(typeof(SummaryInfo))]
    public class SummaryInfoCollection : ISummaryInfoCollection
    {
        [DataMember]
        public string[] ColumnHeaders { get; set; }

        [DataMember]
        public ISummaryInfo[] Values { get; set; }

        /// <summary>
        /// Returns the same array, not a copy. Changes made through it show in this object.
        /// </summary>
        public ISummaryInfo[] GetValues()
        {
            return Values;
        }
    }

    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    [KnownType(typeof(SummaryInfo201603))]
    public class SummaryInfoCollection201603 : ISummaryInfoCollection
    {
        [DataMember]
        public string[] ColumnHeaders { get; set; }

        [DataMember]
        public ISummaryInfo[] Values { get; set; }

        public ISummaryInfo[] GetValues()
        {
            return Values;
        }
    }

    /// <summary>
    /// No KnownType is needed, because the row type is declared concretely below.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion4)]
    public class SummaryInfoCollection201606 : ISummaryInfoCollection
    {
        [DataMember]
        public string[] ColumnHeaders { get; set; }

        [DataMember]
        public SummaryInfo201603[] Values { get; set; }

        /// <summary>
        /// Returns SummaryInfo201603[] as ISummaryInfo[] by array covariance, without copying.
        /// Storing a different ISummaryInfo class into the returned array throws
        /// ArrayTypeMismatchException.
        /// </summary>
        public ISummaryInfo[] GetValues()
        {
            return Values;
        }
    }
}
