/*
 * Read-side data contract for one select field of a case-selection query, the non-nullable
 * counterpart of SetSelectField; Func and Type travel as raw ints.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class SelectField
    {
        [DataMember] public int Func { get; set; }

        [DataMember] public bool Include { get; set; }

        [DataMember] public string Name { get; set; }

        [DataMember] public int Type { get; set; }

        [DataMember] public string Values { get; set; }
    }
}
