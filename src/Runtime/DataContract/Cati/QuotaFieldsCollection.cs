/*
 * Data contract grouping QuotaField entries with a Count and a Values string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class QuotaFieldsCollection
    {
        /// <summary>
        /// Serialized separately from QuotaFields and not derived from that list here.
        /// </summary>
        [DataMember] public int Count { get; set; }

        [DataMember] public string Values { get; set; }

        [DataMember] public List<QuotaField> QuotaFields { get; set; }
    }
}
