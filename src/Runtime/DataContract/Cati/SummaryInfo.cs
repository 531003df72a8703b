namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides detail of case counts.
    /// The column names returned by <see cref="ISummaryInfoCollection.GetColumnHeaders"/> can be matched to the ordered set of <see cref="ISummaryInfo.GetValues"/> entries.
    /// Entries are averages if the row name starts with any non-alphabet character.
    /// Data at the individual case level is returned if the row name starts with '{', where {name} matches the [Name] of [CaseInfoItem].
    /// Interviewing statuses are always returned as averages.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespace)]
    public class SummaryInfo : ISummaryInfo
    {
        /// <summary>
        /// Row name; its first character decides how Values are read, per the rules above.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// One count per column header, in the same order; the lengths are expected to match.
        /// </summary>
        [DataMember]
        public int[] Values { get; set; }
    }
    /// <summary>
    /// Version-3 row whose values are objects carrying an annotation each, instead of plain
    /// integers.
    /// </summary>
    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    [KnownType(typeof(SummaryInfoValue))]
    public class SummaryInfo201603 : ISummaryInfo
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Annotation { get; set; }

        /// <summary>
        /// Ordered like the column headers of the owning collection.
        /// </summary>
        [DataMember]
        public SummaryInfoValue[] Values { get; set; }
    }
}
