/*
 * Data contract pairing a group's numeric Id with its Name; Interviewer carries a list of these in
 * its Groups member.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class Group
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
