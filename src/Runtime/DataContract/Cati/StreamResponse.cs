/*
 * Response carrying raw bytes in Data on top of the members inherited from CatiResponse; a byte
 * array serializes as one base64 element.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class StreamResponse : CatiResponse
    {
        [DataMember] public byte[] Data { get; set; }
    }
}
