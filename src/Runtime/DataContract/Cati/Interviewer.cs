/*
 * Data contract describing one interviewer: name, user id, the Group entries they belong to, and a
 * presence flag.
 */
namespace PritaNor.Blaise.Runtime.DataContract.Cati
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.cati-suite.example/cati/2015/11")]
    public class Interviewer
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int UserId { get; set; }

        /// <summary>
        /// Serialized independently of Groups, so it arrives exactly as the sender set it.
        /// </summary>
        [DataMember]
        public int MainGroupIndex { get; set; }

        [DataMember]
        public List<Group> Groups { get; set; }

        [DataMember]
        public bool IsPresent { get; set; }
    }

}
