/*
 * Describes one instrument language as a serializable contract, and ArrayOfLanguage lets a list of
 * them travel as a named collection in the same namespace.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Common.Language
{
    /// <summary>
    /// A language of the instrument and the culture its texts are shown in.
    /// </summary>
    [DataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class Language
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string CultureID { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// False marks a language written right to left.
        /// </summary>
        [DataMember]
        public bool IsLeftToRight { get; set; }

        [DataMember]
        public string MappedLanguage { get; set; }
    }

    [CollectionDataContract(Namespace = "http://www.blaise.com/common/2013/03")]
    public class ArrayOfLanguage : List<Language>
    {
    }
}
