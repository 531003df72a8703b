/*
 * Three versions of a named summary collection. The unversioned and version-3 types declare their
 * collection as the ISummaryInfoCollection interface, so the concrete type must be registered as
 * known elsewhere, as SummaryResponse201603 does for version 3. The version-4 type declares the
 * concrete collection class, and its getter widens it to the interface.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = Constants.CatiNamespace)]
    public class NamedSummaryInfoCollection : INamedSummaryInfoCollection
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ISummaryInfoCollection SummaryInfoCollection { get; set; }

        /// <summary>
        /// Returns the stored reference, or null if not set.
        /// </summary>
        public ISummaryInfoCollection GetSummaryInfoCollection()
        {
            return this.SummaryInfoCollection;
        }
    }
    [DataContract(Namespace = Constants.CatiNamespaceVersion3)]
    public class NamedSummaryInfoCollection201603 : INamedSummaryInfoCollection
    {
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Annotation first appears in version 3. It is null when the sender leaves it out.
        /// </summary>
        [DataMember]
        public string Annotation { get; set; }

        [DataMember]
        public ISummaryInfoCollection SummaryInfoCollection { get; set; }

        public ISummaryInfoCollection GetSummaryInfoCollection()
        {
            return this.SummaryInfoCollection;
        }
    }
    [DataContract(Namespace = Constants.CatiNamespaceVersion4)]
    public class NamedSummaryInfoCollection201606 : INamedSummaryInfoCollection
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Annotation { get; set; }

        /// <summary>
        /// Declared as the concrete version-4 collection, so the serializer needs no known-type
        /// entry to read it.
        /// </summary>
        [DataMember]
        public SummaryInfoCollection201606 SummaryInfoCollection { get; set; }

        /// <summary>
        /// Widens the version-4 collection to the interface. Callers reading through
        /// INamedSummaryInfoCollection then need no version check.
        /// </summary>
        public ISummaryInfoCollection GetSummaryInfoCollection()
        {
            return this.SummaryInfoCollection;
        }
    }
}
