/*
 * Data contract pairing a time zone Code with its Name; TimeZoneCollection holds a list of these.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class TimeZone
    {
        [DataMember] public string Code { get; set; }

        [DataMember] public string Name { get; set; }
    }
}
