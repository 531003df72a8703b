/*
 * Read-side data contract for one sort key, the non-nullable counterpart of SetSortField;
 * SortOrder travels as a raw int.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class SortField
    {
        [DataMember] public string Name { get; set; }

        [DataMember] public int SortOrder { get; set; }
    }
}
