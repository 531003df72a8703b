/*
 * Data contract naming one quota field together with its label count; QuotaFieldsCollection holds
 * a list of these.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class QuotaField
    {
        [DataMember] public string Name { get; set; }

        [DataMember] public int NrOfLabels { get; set; }
    }
}
