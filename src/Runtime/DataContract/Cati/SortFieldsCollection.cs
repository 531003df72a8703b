/*
 * Read-side data contract holding a list of SortField keys and whether sorting is active,
 * mirroring SetSortFieldsSettings; list order is kept on the wire.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class SortFieldsCollection
    {
        [DataMember] public bool Active { get; set; }

        [DataMember] public List<SortField> Fields { get; set; }
    }
}
